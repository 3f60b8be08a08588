/*
 * Drives the game through scripted clicks, frame steps and direct calls on Game, UI and Profile,
 * then checks game state, saved prefs, panel text and the log returned by Printed. Each test
 * starts from Round, Menu or a main-menu click. Lose kills the player, waits for the revive panel
 * and declines it, and the tests then expect the result screen. Printed is called once with its
 * result ignored before the steps whose log lines are asserted, so the later checks see only what
 * those steps printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : Play
{
    /// <summary>
    /// Waits up to 600 frames for the revive panel to become active before cancelling it, because
    /// the click only lands once the panel is shown.
    /// </summary>
    static void Lose()
    {
        Game.player.Dead();
        Until(() => UI.riviePanel.gameObject.activeSelf, 600);
        Do("click RivivePanel.BtnCancle");
    }

    [Fact]
    public void GameOverSavesTheBestAndShowsTheResult()
    {
        // Score 3 and coin 3 should give Score : 3 and Best : 3 on the result panel, with the
        // new-best marker shown and a coin count of 3.
        Round();
        Game.AddScore(3);
        Game.AddCoin(3);
        Printed();
        Lose();
        string printed = Printed();
        Assert.Equal(3, Singleton<Profile>.Instance.GetBestScore());
        // RatePromptCount is 1 after this first game over in a fresh profile.
        Assert.Equal(1, PlayerPrefs.GetInt("RatePromptCount"));
        Assert.Contains("[admob] interstitial with count", printed);
        Assert.Contains("[analytics] event GameOver score=3", printed);
        Assert.Contains("plays once GameOver", printed);
        PanelResult result = UI.panelResult;
        Assert.Equal("Score : 3", result.txtScore.text);
        Assert.Equal("Best : 3", result.txtBestScore.text);
        Assert.Equal("3", result.txtCoin.text);
        Assert.True(result.newScore.activeSelf);

        // Watching the ad video doubles the round's coins from 3 to 6, and the saved coin pref and
        // the coin label follow.
        Do("click PanelResult.ShowAdsVideo");
        Assert.Equal(6, Game.coinInRound);
        Assert.Equal(6, PlayerPrefs.GetInt(GameConfig.TextCoin));
        Assert.Equal("6", result.txtCoin.text);
        Assert.Equal("Recieve x2 Coin + 6", UI.panelQuest.txtDescription.text);

        Do("click PanelResult.BtnRate");
        Assert.Contains("[url] market://details?id=com.example.archersfunny", Printed());
        // Play restarts the round with the score back at 0, and the result panel is checked as
        // hidden only after 30 frames have run.
        Do("click PanelResult.Play");
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.Equal(0, Game.score);
        Do("frames 30");
        Assert.False(result.gameObject.activeSelf);
        // Back on the result panel loads the MainMenu scene.
        Do("click PanelResult.Back");
        Assert.Equal("MainMenu", Host.CurrentScene);
    }

    [Fact]
    public void ALowerScoreKeepsTheBestAndEveryThirdGameOverAsksForARating()
    {
        // A saved best of 5 beats this round's score, so the best stays 5 and the new-best marker
        // stays hidden.
        Singleton<Profile>.Instance.SaveBestScore(5);
        Round();
        Lose();
        Assert.Equal(5, Singleton<Profile>.Instance.GetBestScore());
        Assert.False(UI.panelResult.newScore.activeSelf);
        Assert.Equal("Best : 5", UI.panelResult.txtBestScore.text);
        Assert.False(UI.rateUs.gameObject.activeSelf);
        // Two more game overs make three in this test, and only after the third is the rate dialog
        // shown; rating from it opens the store page for PRODUCT_ID_ANDROID and closes the dialog.
        for (int i = 0; i < 2; i++)
        {
            Do("click PanelResult.Play");
            Lose();
        }
        Assert.True(UI.rateUs.gameObject.activeSelf);
        Printed();
        Do("click RateUsManager.BtnRate");
        Assert.Contains("[url] market://details?id=" + GameConfig.PRODUCT_ID_ANDROID, Printed());
        Assert.False(UI.rateUs.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsPlayAndItsButtonsResumeReplayAndLeave()
    {
        Round();
        Printed();
        Do("click PanelInGame.Pause");
        Assert.Equal(GAME_STATE.PAUSE, Game.gameState);
        Assert.True(UI.panelPause.gameObject.activeSelf);
        Assert.Contains("Music pauses bg", Printed());
        // While paused, 600 frames pass and lstEnemy stays empty.
        Frames(600);
        Assert.Empty(Game.lstEnemy);

        // Two frames run after ReSume before the game state, the panel and the music log line are
        // checked.
        Do("click PanelPause.ReSume", "frames 2");
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.False(UI.panelPause.gameObject.activeSelf);
        Assert.Contains("Music plays bg", Printed());

        // Score 3 is added so that RePlay from the pause panel can be seen resetting it to 0.
        Game.AddScore(3);
        Do("click PanelInGame.Pause", "click PanelPause.RePlay");
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.Equal(0, Game.score);

        // Back only hides the pause panel; reaching MainMenu takes a separate UIManager click.
        Do("click PanelInGame.Pause", "click PanelPause.Back");
        Assert.False(UI.panelPause.gameObject.activeSelf);
        Do("click UIManager.BackToMainMenu");
        Assert.Equal("MainMenu", Host.CurrentScene);
    }

    [Fact]
    public void TheSpearManThrowsOnPressDragAndRelease()
    {
        Menu();
        // The press at 640,360 is dragged left and down to 480,300 and released. The thrown spear
        // is the single ArrowControl with x scale 1.5, and it must be dynamic, moving right faster
        // than 20 and already ahead of Game.spear.
        Do("press 640 360", "drag 560 330", "drag 480 300", "release 480 300", "frames 2");
        ArrowControl spear = Host.All<ArrowControl>().Single(a => a.transform.localScale.x == 1.5f);
        Assert.True(spear.isReleaseBow);
        Assert.Equal(RigidbodyType2D.Dynamic, spear.rig.bodyType);
        Assert.True(spear.rig.velocity.x > 20);
        Assert.True(spear.transform.position.x > Game.spear.transform.position.x);
    }

    [Fact]
    public void TheSceneIsDressedAndTheCameraFitsTheBackground()
    {
        // Seed 3 fixes the random theme. The background, land and tree sprites must all come from
        // the same array index, 0 or 1.
        Do("seed 3", "click MainMenuManager.ButtonSinglePlayer");
        BackGround bg = Find<BackGround>();
        int theme = System.Array.IndexOf(bg.arrSpriteBG, bg.background.sprite);
        Assert.InRange(theme, 0, 1);
        Assert.Same(bg.arrSpriteLand[theme], bg.land.sprite);
        Assert.Same(bg.arrSpriteTree[theme], bg.tree.sprite);
        // An orthographic size of 5 gives a half-height of 5, and the half-width of 8.89 is 5
        // times a 16:9 aspect.
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.Equal(8.89f, GameManager.screenSize.x, 2);
        Assert.Equal(5f, GameManager.screenSize.y, 2);
        // One frame later Bezier has placed 11 copies of its prefab. Copy 0 is at (-8, 4) and copy
        // 5, the middle one of the 11, is at (0, 5).
        Frames(1);
        Bezier bezier = Find<Bezier>();
        var copies = Host.Objects.Where(o => o.name == bezier.prefabs.name && o != bezier.prefabs).ToList();
        Assert.Equal(11, copies.Count);
        Assert.Equal(new Vector3(-8, 4, 0), copies[0].transform.position);
        Assert.Equal(new Vector3(0, 5, 0), copies[5].transform.position);
    }

    [Fact]
    public void ProfileKeepsTheBestScoreAndTheServicesAnswer()
    {
        Singleton<Profile>.Instance.SaveBestScore(9);
        Assert.Equal(9, Singleton<Profile>.Instance.GetBestScore());
        // PlayerPrefs are written to the file named by PLAYERPREFS_FILE, where the key and value
        // are separated by a tab.
        Assert.Contains("BestScore\t9", File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
        FBAnalytics.Instance.OnBuyEvent("BuyBow", "Fire_Bow");
        UnityAdsManager.Instance.ShowVideo();
        // One frame runs before the log is read for the analytics and ads lines.
        Frames(1);
        string printed = Printed();
        Assert.Contains("[analytics] event BuyBow item=Fire_Bow", printed);
        Assert.Contains("[analytics] collection on", printed);
        Assert.Contains("[ads] show video", printed);
    }
}
