/*
 * Covers the items that enemies carry, along with the player's revive and shield options. Tests
 * either keep playing until an archer spawns with items, blowing up other enemies so that a
 * carrier can come, or use Enemy<T> with a match filter. Player health is read through GetPercent,
 * where one body hit gives 0.5. The revive and shield panels are driven by clicks, and their ad
 * calls show up as printed lines read through Printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : Play
{
    [Fact]
    public void AnArchersAppleHealsThePlayerWhenShot()
    {
        Round();
        // One body hit halves the player's health, so the apple's heal can be seen.
        Game.player.SetCollisionBody(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(0.5f, Game.player.health.GetPercent());
        Until(() =>
        {
            // Every frame, archers without items are blown up. The wait ends once a live archer
            // carries one, within the default 3000 frames.
            foreach (Character other in Game.lstEnemy.OfType<Character>().Where(c => c.lstItem.Count == 0).ToList()) other.Explostion();
            return Game.lstEnemy.OfType<Character>().Any(c => c.lstItem.Count > 0);
        });
        Character archer = Game.lstEnemy.OfType<Character>().First();
        Item apple = archer.lstItem.First(i => i.type == ItemType.Apple);
        // The shot is aimed 0.3 units above the apple. Hitting it restores full health, zeroes the
        // hit count and leaves the archer idle.
        ShootAt(apple.transform.position + new Vector3(0, 0.3f));
        Frames(20);
        Assert.False(apple.gameObject.activeSelf);
        Assert.Equal(1f, Game.player.health.GetPercent());
        Assert.Equal(0, Game.player.GetNumBeHit());
        Assert.Equal(CHAR_STATE.IDLE, archer.state);
    }

    [Fact]
    public void EnemyArmorTakesArrowsUntilItBreaksAndExplosionBlowsItsWearerUp()
    {
        Round();
        // Six points reach the band where archers come wearing armour.
        Game.AddScore(6);
        Until(() => Game.lstEnemy.OfType<Character>().Any(c => c.lstItem.Count > 0));
        Character archer = Game.lstEnemy.OfType<Character>().First();
        Item armor = archer.lstItem[0];
        // The armour soaks up numberAttack arrows and stays on the head before each one. After the
        // last arrow it has no parent and a dynamic body, so it falls, and the archer is still at
        // full health.
        for (int i = 0; i < armor.numberAttack; i++)
        {
            Assert.Same(archer.head.transform, armor.transform.parent);
            Fire(armor.transform.position + new Vector3(0, 0.3f));
        }
        Assert.Null(armor.transform.parent);
        Assert.Equal(RigidbodyType2D.Dynamic, armor.rig.bodyType);
        Assert.Equal(1f, archer.health.GetPercent());

        // The first archer is removed, then non-archers are cleared every frame until another live
        // archer with an item comes.
        archer.Explostion();
        Until(() =>
        {
            foreach (CharacterBase other in Game.lstEnemy.Where(e => !(e is Character)).ToList()) other.Explostion();
            return Game.lstEnemy.OfType<Character>().Any(c => c.lstItem.Count > 0 && c.state != CHAR_STATE.DEAD);
        });
        archer = Game.lstEnemy.OfType<Character>().First(c => c.lstItem.Count > 0 && c.state != CHAR_STATE.DEAD);
        // An Explosion arrow at the item kills its wearer even with the armour in place.
        Fire(archer.lstItem[0].transform.position + new Vector3(0, 0.3f), TYPE_ARROW.Explosion);
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
    }

    [Fact]
    public void SomeRunnersCarryAShield()
    {
        Round();
        // A runner with a shield is searched for in the score-10 band. It walks rather than runs.
        CharRun runner = Enemy<CharRun>(score: 10, match: r => r.lstItem.Any(i => i.type == ItemType.Shield));
        Item shield = runner.lstItem.First(i => i.type == ItemType.Shield);
        Assert.True(shield.gameObject.activeSelf);
        Assert.Equal(GameConfig.TextAnimWalk, runner.animator.currentClip);
    }

    [Fact]
    public void DeadPlayerFallsThenRevivesOnceByTheVideo()
    {
        Round();
        // The starting position is kept so the test can check that the revive puts the player back
        // there.
        Vector3 start = Game.player.transform.position;
        Game.player.Explostion();
        // The revive panel opens within 600 frames and pauses the game.
        Until(() => UI.riviePanel.gameObject.activeSelf, 600);
        Assert.Equal(GAME_STATE.PAUSE, Game.gameState);
        // Yes asks for a rewarded video and resumes play. After 120 frames the player is idle and
        // active at the start position.
        Do("click RivivePanel.BtnYes");
        Assert.Contains("[ads] show rewardedVideo", Printed());
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Frames(120);
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.Equal(CHAR_STATE.IDLE, Game.player.state);
        Assert.Equal(start, Game.player.transform.position);
        Assert.True(Game.player.gameObject.activeSelf);

        // After a replay the revive is offered again. A second death in the same round then goes
        // straight to LOSE and the result panel.
        Do("click PanelInGame.Pause", "click PanelPause.RePlay");
        Game.player.Explostion();
        Until(() => UI.riviePanel.gameObject.activeSelf, 600);
        Do("click RivivePanel.BtnYes");
        Game.player.Explostion();
        Until(() => Game.gameState == GAME_STATE.LOSE, 600);
        Assert.True(UI.panelResult.gameObject.activeSelf);
    }

    [Fact]
    public void CancelOnTheRevivePanelEndsTheGame()
    {
        Round();
        // Dead also leads to the revive panel.
        Game.player.Dead();
        Until(() => UI.riviePanel.gameObject.activeSelf, 600);
        Do("click RivivePanel.BtnCancle");
        Assert.Equal(GAME_STATE.LOSE, Game.gameState);
        Assert.True(UI.panelResult.gameObject.activeSelf);
    }

    [Fact]
    public void GetShieldVideoGivesAShieldThatTakesArrows()
    {
        Round();
        Do("click UIManager.SetActivePanelGetShield");
        Assert.True(UI.panelGetShield.gameObject.activeSelf);
        Do("click PanelGetShield.BtnYes");
        Item shield = Game.player.shield;
        Assert.True(shield.gameObject.activeSelf);
        Character archer = Archer();
        // The player's own arrow passes the shield and hurts the archer.
        ShootAt(archer.body.transform.position);
        Frames(20);
        Assert.True(archer.health.GetPercent() < 1);
        // Each arrow starts 3 units to the right of the body and flies left. The shield takes all
        // numberAttack of them and then hides, while health stays full and play goes on.
        for (int i = 0; i < shield.numberAttack; i++)
            Fire(Game.player.body.transform.position + new Vector3(1.5f, 0), direction: -1);
        Assert.False(shield.gameObject.activeSelf);
        Assert.Equal(1f, Game.player.health.GetPercent());
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
    }

    [Fact]
    public void CancelOnTheGetShieldPanelGoesOnPlaying()
    {
        Round();
        // The two frames let the closing panel settle before the checks.
        Do("click UIManager.SetActivePanelGetShield", "click PanelGetShield.BtnCancle", "frames 2");
        Assert.False(UI.panelGetShield.gameObject.activeSelf);
        Assert.Equal(GAME_STATE.PLAYING, Game.gameState);
        Assert.False(Game.player.shield.gameObject.activeSelf);
    }
}
