/*
 * Checks how score bands change the enemy cap and the archers' shot interval, and checks the bow's
 * launch velocity. Bands are entered by restarting the round and calling AddScore directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
    [Fact]
    public void ScoreBandsRaiseTheEnemyCapAndHardenTheArchers()
    {
        Round();
        // At score zero the test checks four times that one archer comes with a 2-second shot
        // interval. Resetting the score to 0 after each explosion keeps the round in that band.
        for (int i = 0; i < 4; i++)
        {
            Until(() => Game.lstEnemy.Count == 1);
            Assert.IsType<Character>(Game.lstEnemy[0]);
            Assert.Equal(2f, ((Character)Game.lstEnemy[0]).bowControl.timeAIShot);
            Game.lstEnemy[0].Explostion();
            Game.score = 0;
        }
        // Each tuple gives a score, the enemy cap it allows and the archers' shot interval.
        foreach (var (score, cap, shoot) in new[] { (6, 2, 1.5f), (21, 3, 1f), (41, 4, 1f) })
        {
            Game.MainMenuState();
            Game.Play();
            Game.player.isImortal = true;
            Game.AddScore(score);
            int most = 0;
            // most tracks the peak enemy count. The test waits for it to reach the cap, then
            // watches 300 more frames to confirm it is never exceeded.
            Until(() => (most = System.Math.Max(most, Game.lstEnemy.Count)) == cap, 1500);
            for (int f = 0; f < 300; f++, Frames(1)) most = System.Math.Max(most, Game.lstEnemy.Count);
            Assert.Equal(cap, most);
            foreach (Character archer in Game.lstEnemy.OfType<Character>()) Assert.Equal(shoot, archer.bowControl.timeAIShot);
        }
    }

    [Fact]
    public void ParableVelocityReachesTargetsAboveBelowAndLevel()
    {
        Menu();
        BowControl bow = Game.player.bowControl;
        // A target 4 right and 2 up gives (6.264, 6.264). A target below gives a y of 0. A target
        // to the left gives a negative x with the same size.
        Vector2 up = bow.GetParableInitialVelocity(Vector3.zero, new Vector3(4, 2));
        Assert.Equal(6.264f, up.x, 2);
        Assert.Equal(6.264f, up.y, 2);
        Vector2 down = bow.GetParableInitialVelocity(Vector3.zero, new Vector3(4, -2));
        Assert.Equal(6.264f, down.x, 2);
        Assert.Equal(0f, down.y);
        Vector2 level = bow.GetParableInitialVelocity(Vector3.zero, new Vector3(-8, 0.5f));
        Assert.Equal(-6.264f, level.x, 2);
        Assert.Equal(6.264f, level.y, 2);
    }
}
