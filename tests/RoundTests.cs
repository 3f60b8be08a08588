/*
 * Covers the single-player flow from the first launch: the tutorial, starting a round, the
 * one-enemy cap at score zero, and what an archer kill pays. The first test opens the mode without
 * Menu so that the first-launch tutorial appears; the others start from Round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void FirstLaunchTutorialHandShootsAndSkipGoesToTheMenu()
    {
        Do("click MainMenuManager.ButtonSinglePlayer", "frames 1");
        Assert.Equal(GAME_STATE.TUTORIAL, Game.gameState);
        Assert.True(UI.panelTutorial.activeSelf);
        // The first launch saves Char1 as owned and sets arrow slot 1 to Null.
        Assert.Equal(1, PlayerPrefs.GetInt(SkinType.Char1.ToString()));
        Assert.Equal((int)TYPE_ARROW.Null, PlayerPrefs.GetInt(GameConfig.ArrowSelect1));
        // Waits until the tutorial's arrow has been released.
        Until(() => Host.All<ArrowControl>().Any(a => a.isReleaseBow), 200);

        // The player's own shot at the origin hides the tutorial and plays the swoosh sound.
        ShootAt(new Vector3(0, 0));
        Assert.False(Game.tutorial.gameObject.activeSelf);
        Assert.Contains("plays once arrowSwoosh", Printed());

        Do("click UIManager.ButtonSkip");
        Assert.True(UI.panelMainMenu.activeSelf);
        Assert.False(UI.panelTutorial.activeSelf);
        Assert.Equal(GAME_STATE.IDLE, Game.gameState);

        // Entering the mode again after Skip goes straight to IDLE with no tutorial.
        Do("click UIManager.BackToMainMenu", "click MainMenuManager.ButtonSinglePlayer", "frames 1");
        Assert.Equal(GAME_STATE.IDLE, Game.gameState);
        Assert.False(UI.panelTutorial.activeSelf);
    }

    [Fact]
    public void PlayStartsARoundWhereArchersComeFirstAndTheCapHolds()
    {
        Round();
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.True(UI.panelInGame.gameObject.activeSelf);
        Assert.Equal("bg", SoundManager.Instance.mMusicSource.clip.name);
        // With the player immortal, only one archer is present 600 frames after the first one
        // comes, which is the cap at score zero.
        Game.player.isImortal = true;
        Archer();
        Frames(600);
        Assert.Single(Game.lstEnemy);

        // Two points let both a runner and a caster come.
        Game.AddScore(2);
        Enemy<CharRun>();
        Enemy<MagicControl>();
    }

    [Fact]
    public void TwoBodyHitsKillAnArcherForOnePointAndTheRagdollFallsAway()
    {
        Round();
        Character archer = Archer();
        // The first body hit leaves the archer at half health and still idle. The second kills it
        // for one point, one coin and a "+1" text, and empties the enemy list. The ragdoll is then
        // hidden within 600 frames.
        ShootAt(archer.body.transform.position);
        Frames(30);
        Assert.Equal(0.5f, archer.health.GetPercent());
        Assert.Equal(CHAR_STATE.IDLE, archer.state);
        ShootAt(archer.body.transform.position);
        Frames(30);
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.Equal(1, Game.score);
        Assert.Equal(1, Game.coin);
        Assert.Equal("1", UI.panelInGame.txtScore.text);
        Assert.Contains(Host.All<TextDamage>(), t => t.gameObject.activeSelf && t.textMesh.text == "+1");
        Assert.Empty(Game.lstEnemy);
        Until(() => !archer.gameObject.activeSelf, 600);
    }
}
