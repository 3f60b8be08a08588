/*
 * Drives the two-player duel scene through Play's command runner. Each test opens the duel from
 * the main menu, then feeds it touches, clicks and frames, and checks the TwoPlayerManager
 * singleton and the in-game panel it updates. Shoot turns a player number into a drag on that
 * player's own half, so one gesture can fire either bow. Thresholds such as five points for traps
 * or ten for a win are reached by calling AddScore directly instead of playing them out. Play's
 * constructor empties PlayerPrefs and seeds Random first, so spawn timing repeats from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DuelTests : Play
{
    /// <summary>
    /// Both properties look the singleton up again on every read, so after Replay or a scene load
    /// they follow the current instance.
    /// </summary>
    static TwoPlayerManager Duel { get { return TwoPlayerManager.Instance; } }
    static InGameTwoPlayer Panel { get { return UIManagerTwoPlayer.Instance.inGamePanel; } }

    /// <summary>
    /// The single played frame steps the newly loaded duel scene once before any test inspects it.
    /// </summary>
    static void Start()
    {
        Do("click MainMenuManager.ButtonTwoPlayer", "frames 1");
    }

    /// <summary>A touch on the player's half, dragged back away from the other player, then lifted.</summary>
    static void Shoot(int player, float rise = 40)
    {
        // x picks a point on the shooter's half and back drags away from the opponent. For player
        // 1 with rise 40 the touch goes down at (300,300), moves through (250,290), (200,280) and
        // (150,270), and lifts at (100,260).
        float x = player == 1 ? 300 : 980, back = player == 1 ? -50 : 50;
        Do($"touch 1 down {x} 300");
        for (int i = 1; i <= 4; i++) Do($"touch 1 move {x + back * i} {300 - rise * i / 4}");
        Do($"touch 1 up {x + back * 4} {300 - rise}");
        // Sixty frames give the arrow time to fly and land before the caller asserts on health or
        // state.
        Frames(60);
    }

    [Fact]
    public void RoundStartsWithBothPlayersUpAndTrapsHidden()
    {
        Start();
        // The two spawn points mirror each other across x = 0 at the same height.
        Assert.Equal(new Vector3(-6.5f, -2.5f, 0), Duel.player1.transform.position);
        Assert.Equal(new Vector3(6.5f, -2.5f, 0), Duel.player2.transform.position);
        // Both health sliders start at 2, so a player dies on the second hit, as the next test
        // shows.
        Assert.Equal(2, Panel.sliderPlayer1.value);
        Assert.Equal(2, Panel.sliderPlayer2.value);
        Assert.Equal("0", Panel.txtScorePlayer1.text);
        Assert.Equal("0", Panel.txtScorePlayer2.text);
        // Traps begin hidden and only show past five points, as a later test shows.
        Assert.All(Duel.arrTrap, t => Assert.False(t.gameObject.activeSelf));
        Assert.Equal("bg", SoundManager.Instance.mMusicSource.clip.name);
        Assert.True(SoundManager.Instance.mMusicSource.isPlaying);
    }

    [Fact]
    public void EachHalfShootsForItsPlayerAndAKillScoresAndRespawnsImmortal()
    {
        Start();
        // Player 1's shot lowers only player 2's slider, showing that each half drives only its
        // own bow.
        Shoot(1);
        Assert.Equal(1, Panel.sliderPlayer2.value);
        Assert.Equal(2, Panel.sliderPlayer1.value);
        Shoot(2);
        Assert.Equal(1, Panel.sliderPlayer1.value);
        // After both have fired, the arms are checked to one decimal place: player 1's right arm
        // is at z 0 and player 2's at z 180.
        Assert.Equal(0, Duel.player1.rightArm.transform.eulerAngles.z, 1);
        Assert.Equal(180, Duel.player2.rightArm.transform.eulerAngles.z, 1);
        // This is player 2's second hit: the slider reaches 0, the player is DEAD, and player 1
        // scores one point.
        Shoot(1);
        Assert.Equal(CHAR_STATE.DEAD, Duel.player2.state);
        Assert.Equal(0, Panel.sliderPlayer2.value);
        Assert.Equal(1, Duel.scorePlayer1);
        Assert.Equal("1", Panel.txtScorePlayer1.text);
        // The respawn is awaited for up to 600 frames. The player returns at the spawn point,
        // immortal and showing the immortal particles, and loses that state within 310 more
        // frames.
        Until(() => Duel.player2.state == CHAR_STATE.IDLE, 600);
        Assert.Equal(new Vector3(6.5f, -2.5f, 0), Duel.player2.transform.position);
        Assert.True(Duel.player2.isImortal);
        Assert.True(Duel.player2.particleImortal.activeSelf);
        Frames(310);
        Assert.False(Duel.player2.isImortal);
    }

    [Fact]
    public void AStarHitByAnArrowGivesThatPlayerTenSpecialArrows()
    {
        // The reseed changes the random sequence so that a star shows within the 1300-frame wait.
        Do("seed 2");
        Start();
        Until(() => Host.All<StarControl>().Any(s => s.gameObject.activeSelf), 1300);
        StarControl star = Host.All<StarControl>().First(s => s.gameObject.activeSelf);
        // The test waits until the star is within 6 units of the centre, where a rise-100 shot can
        // reach it.
        Until(() => Mathf.Abs(star.transform.position.x) < 6, 200);
        int player = 0;
        // Each try is made by the player whose half the star is over (negative x means player 1).
        // The loop stops after eight shots or once the star is hidden. player keeps the last
        // shooter for the checks below.
        for (int i = 0; i < 8 && star.gameObject.activeSelf; i++) Shoot(player = star.transform.position.x < 0 ? 1 : 2, 100);
        Assert.False(star.gameObject.activeSelf);
        // A GetItem effect is spawned at the exact spot where the star was hit.
        Assert.Contains(Host.All<TimeToLive>(), t => t.name == "GetItem" && t.transform.position == star.transform.position);
        // The reward applies to the arrows that come afterwards, so one more shot readies the next
        // arrow for the check.
        Shoot(player, 100);
        CharTwoPlayer shooter = player == 1 ? Duel.player1 : Duel.player2;
        ArrowTwoPlayer next = shooter.bowControl.arrow.GetComponent<ArrowTwoPlayer>();
        Assert.NotEqual(TYPE_ARROW.Default, next.GetType());
    }

    [Fact]
    public void PastFivePointsTrapsAppearAndHoldArrowsForFiveSeconds()
    {
        Start();
        // Six points push the score past five.
        for (int i = 0; i < 6; i++) Duel.AddScore(1);
        int traps = Duel.arrTrap.Count(t => t.gameObject.activeSelf);
        // The number of active traps depends on the random layout, so the test accepts 3, 5 or 6.
        Assert.Contains(traps, new[] { 3, 5, 6 });
        ArrowTwoPlayer stuck = null;
        // The rise climbs from 40 to 160 in steps of 20, which allows at most seven shots. The
        // loop stops as soon as an active arrow is parented to a trap.
        for (int rise = 40; rise <= 160 && stuck == null; rise += 20)
        {
            Shoot(1, rise);
            stuck = Host.All<ArrowTwoPlayer>().FirstOrDefault(a => a.gameObject.activeSelf && a.transform.parent.GetComponent<TrapControl>() != null);
        }
        Assert.NotNull(stuck);
        // The trap records the caught arrow in lstArrow. After 250 frames that arrow is hidden.
        Assert.Contains(stuck, stuck.transform.parent.GetComponent<TrapControl>().lstArrow);
        Frames(250);
        Assert.False(stuck.gameObject.activeSelf);
    }

    [Fact]
    public void TenPointsWinAndTheResultButtonsWork()
    {
        // The count is preset before the scene starts so that the rate panel is expected to open
        // on this result screen.
        PlayerPrefs.SetInt("RatePromptCount", 2);
        Start();
        for (int i = 0; i < 10; i++) Duel.AddScore(2);
        // Printed also clears the captured output, so the call after ButtonRate sees only what
        // that click printed.
        string printed = Printed();
        TwoPlayerResult result = UIManagerTwoPlayer.Instance.resultPanel;
        Assert.True(result.gameObject.activeSelf);
        Assert.Equal("Player2 Win", result.txtWiner.text);
        Assert.True(UIManagerTwoPlayer.Instance.panelRate.gameObject.activeSelf);
        Assert.Contains("[admob] interstitial", printed);
        Do("click RateUsManager.BtnLater");
        Assert.False(UIManagerTwoPlayer.Instance.panelRate.gameObject.activeSelf);
        Do("click TwoPlayerResult.ButtonRate");
        Assert.Contains("[url] market://details?id=com.example.archersgame", Printed());
        // Replay zeroes both scores and hides the result. A second ten-point run then reuses the
        // same panel to show player 1 as the winner.
        Do("click TwoPlayerResult.Replay");
        Assert.Equal(0, Duel.scorePlayer2);
        Assert.False(result.gameObject.activeSelf);
        for (int i = 0; i < 10; i++) Duel.AddScore(1);
        Assert.Equal("Player1 Win", result.txtWiner.text);
        Do("click TwoPlayerResult.Back");
        Assert.Equal("MainMenu", Host.CurrentScene);
    }

    [Fact]
    public void PauseStopsTheDuelAndItsButtonsResumeReplayAndLeave()
    {
        Start();
        Do("click UIManagerTwoPlayer.Pause");
        Assert.Equal(GAME_STATE.PAUSE, Duel.gameState);
        Assert.True(UIManagerTwoPlayer.Instance.panelPause.gameObject.activeSelf);
        // While paused, a shot does not land: player 2's slider stays at 2.
        Shoot(1);
        Assert.Equal(2, Panel.sliderPlayer2.value);
        // The two frames let the resume take effect before the state is read.
        Do("click PanelPauseTwoPlayer.ReSume", "frames 2");
        Assert.Equal(GAME_STATE.PLAYING, Duel.gameState);
        Assert.False(UIManagerTwoPlayer.Instance.panelPause.gameObject.activeSelf);
        // A point is scored before RePlay so that the reset to zero can be seen.
        Duel.AddScore(1);
        Do("click UIManagerTwoPlayer.Pause", "click PanelPauseTwoPlayer.RePlay");
        Assert.Equal(GAME_STATE.PLAYING, Duel.gameState);
        Assert.Equal(0, Duel.scorePlayer1);
        Do("click UIManagerTwoPlayer.Pause", "click PanelPauseTwoPlayer.Back");
        Assert.Equal("MainMenu", Host.CurrentScene);
    }
}
