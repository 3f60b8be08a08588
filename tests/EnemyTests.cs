/*
 * Exercises the single-player enemies, the runner and the caster, in rounds started by Play.Round.
 * Enemy<T> replays rounds until the wanted kind is alive. Tests hit enemies in three ways: with a
 * real drag through ShootAt, with a pooled arrow placed by Fire, or by calling a collision handler
 * with an arrow from Arrow. Calling AddScore(2) first moves the round into the band where runners
 * and casters spawn. Assertions read GameManager's enemy list and score and the caster slot lists
 * arrPosMagicUse and arrayPositionMagic.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    [Fact]
    public void RunnerRunsAtThePlayerStopsWhenFrozenAndKillsWithinTwoUnits()
    {
        Round();
        Game.AddScore(2);
        CharRun runner = Enemy<CharRun>();
        // After 30 frames the runner has moved more than half a unit to the left, toward the
        // player.
        float x = runner.transform.position.x;
        Frames(30);
        Assert.True(runner.transform.position.x < x - 0.5f);
        // Calling the left-leg handler with a Freeze arrow of Freeze subtype stops the runner: its
        // x stays exactly the same for 200 frames.
        runner.SetCollisionLegLeft(Vector3.zero, Arrow(TYPE_ARROW.Freeze, TYPE_ARROW.Freeze));
        x = runner.transform.position.x;
        Frames(200);
        Assert.Equal(x, runner.transform.position.x);
        // Once the freeze ends the runner reaches the player and kills it from 0 to 2 units to the
        // player's right while playing the attack clip.
        Until(() => Game.player.state == CHAR_STATE.DEAD, 1200);
        Assert.InRange(runner.transform.position.x - Game.player.transform.position.x, 0, 2);
        Assert.Equal(GameConfig.TextAnimAttack, runner.animator.currentClip);
    }

    [Fact]
    public void ShootingARunnerKillsAndScoresIt()
    {
        Round();
        Game.AddScore(2);
        CharRun runner = Enemy<CharRun>();
        int score = Game.score;
        // The shot is aimed 0.3 units left of the left leg. It takes two hits to kill, and the
        // dead runner leaves lstEnemy.
        ShootAt(runner.leftLeg.transform.position - new Vector3(0.3f, 0));
        Frames(20);
        ShootAt(runner.leftLeg.transform.position - new Vector3(0.3f, 0));
        Frames(20);
        Assert.Equal(CHAR_STATE.DEAD, runner.state);
        Assert.Equal(score + 1, Game.score);
        Assert.DoesNotContain(runner, Game.lstEnemy);

        // A runner from the score-10 band carrying an active non-shield item is chosen. An arrow
        // at that item leaves the runner's health full.
        runner = Enemy<CharRun>(score: 10, match: r => r.lstItem.Any(i => i.type != ItemType.Shield && i.gameObject.activeSelf));
        Fire(runner.lstItem.First(i => i.type != ItemType.Shield).transform.position);
        Assert.Equal(1f, runner.health.GetPercent());
    }

    [Fact]
    public void CasterAttacksWithMagicBallsThatBlowUpThePlayer()
    {
        Round();
        Game.AddScore(2);
        MagicControl caster = Enemy<MagicControl>();
        // Waits up to 600 frames for the caster's first active ball. The caster is in its attack
        // clip then, and the ball later kills the player with an explosion.
        Until(() => Host.All<MagicBall>().Any(b => b.gameObject.activeSelf), 600);
        Assert.Equal(GameConfig.TextAttack, caster.animator.currentClip);
        Until(() => Game.player.state == CHAR_STATE.DEAD, 600);
        Assert.True(Game.player.effectExplosion.activeSelf);
    }

    [Fact]
    public void AnArrowDestroysAMagicBall()
    {
        Round();
        Game.AddScore(2);
        Enemy<MagicControl>();
        Until(() => Host.All<MagicBall>().Any(b => b.gameObject.activeSelf), 600);
        MagicBall ball = Host.All<MagicBall>().First(b => b.gameObject.activeSelf);
        // Fire's four frames let the arrow reach the ball. The ball is hidden and an
        // ExplosionMagicBall effect is active.
        Fire(ball.transform.position);
        Assert.False(ball.gameObject.activeSelf);
        Assert.Contains(Host.All<TimeToLive>(), t => t.name == "ExplosionMagicBall" && t.gameObject.activeSelf);
    }

    [Fact]
    public void KilledCasterScoresAndFreesItsPosition()
    {
        Round();
        Game.AddScore(2);
        MagicControl caster = Enemy<MagicControl>();
        // A live caster holds one entry in arrPosMagicUse. A head hit with a default arrow kills
        // it for two points, empties that list and leaves four entries in arrayPositionMagic.
        Assert.Single(Game.arrPosMagicUse);
        int score = Game.score;
        caster.SetCollisionHead(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(CHAR_STATE.DEAD, caster.state);
        Assert.Equal(score + 2, Game.score);
        Assert.Empty(Game.arrPosMagicUse);
        Assert.Equal(4, Game.arrayPositionMagic.Count);
    }

    [Fact]
    public void SomeCastersTeleportBehindAShieldWhenAnArrowComes()
    {
        Round();
        Game.AddScore(2);
        // Immortality keeps the round alive through as many as twelve casters and their balls.
        Game.player.isImortal = true;
        bool teleported = false;
        for (int i = 0; i < 12 && !teleported; i++)
        {
            MagicControl caster = Enemy<MagicControl>();
            Vector3 at = caster.transform.position;
            // Each arrow is fired 2.2 units above the caster's origin. A changed position
            // afterwards counts as a teleport.
            Fire(at + new Vector3(0, 2.2f));
            Frames(20);
            teleported = caster.transform.position != at;
            if (!teleported)
            {
                // A caster that stays put is blown up so that the next Enemy call finds a
                // different one.
                caster.Explostion();
                continue;
            }
            // A caster that has teleported shows its shield and teleports again when the next
            // arrow comes.
            Assert.True(caster.shield.gameObject.activeSelf);
            at = caster.transform.position;
            Fire(at + new Vector3(0, 2.2f));
            Frames(20);
            Assert.NotEqual(at, caster.transform.position);
        }
        Assert.True(teleported);
    }

    [Fact]
    public void ReplaysWithLiveCastersFreeEveryMagicPosition()
    {
        Round();
        Game.player.isImortal = true;
        // Two rounds leave eight casters alive at the replay; four must still come in the third.
        for (int round = 0; round < 3; round++)
        {
            // Each round adds 31 points. Every frame the Until blows up all non-casters and hides
            // all balls, until four casters hold positions or 5000 frames pass.
            Game.AddScore(31);
            Until(() =>
            {
                foreach (CharacterBase other in Game.lstEnemy.Where(e => !(e is MagicControl)).ToList()) other.Explostion();
                foreach (MagicBall ball in Host.All<MagicBall>()) ball.gameObject.SetActive(false);
                return Game.arrPosMagicUse.Count == 4;
            }, 5000);
            // Replaying from the pause panel must empty the used list and restore four free
            // positions, even with all four casters alive.
            Do("click PanelInGame.Pause", "click PanelPause.RePlay");
            Assert.Empty(Game.arrPosMagicUse);
            Assert.Equal(4, Game.arrayPositionMagic.Count);
        }
    }
}
