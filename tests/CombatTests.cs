/*
 * Tests combat by driving the game through the Play base class: a menu or a round is set up, then
 * clicks, shots and frame counts are fed in, and the tests read the resulting state on characters,
 * UI slot buttons, PlayerPrefs and Game. The first and fourth tests set stock and slot choices in
 * PlayerPrefs around Menu() and then play through the UI. The second and third call an archer's
 * SetCollision* methods directly with built arrows. The last two let archers act on their own
 * until the player is hurt or dead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
    [Fact]
    public void FireArrowFromASlotIsSpentAndBurnsTheArcher()
    {
        // Stock is read under the arrow type's name, so Fire starts at 5 and Freeze at 3; the
        // later check on the key "Fire" relies on this.
        PlayerPrefs.SetInt(TYPE_ARROW.Fire.ToString(), 5);
        PlayerPrefs.SetInt(TYPE_ARROW.Freeze.ToString(), 3);
        Menu();
        PlayerPrefs.SetInt(GameConfig.ArrowSelect1, (int)TYPE_ARROW.Fire);
        Do("click UIManager.Play");
        Character archer = Archer();
        ShootAt(new Vector3(4, 9));
        Assert.Equal(1, PlayerPrefs.GetInt(BowType.Default.ToString()));
        // Slot 2 has no type yet, so it shows no count; after this shot the Default bow's key
        // holds 1.
        Assert.Equal("", UI.panelInGame.arrArrowButton[2].txtCount.text);

        PlayerPrefs.SetInt(GameConfig.ArrowSelect2, (int)TYPE_ARROW.Freeze);
        UI.panelInGame.arrArrowButton[2].Init(TYPE_ARROW.Freeze);
        // Slot 1 is clicked and then slot 2, and the next shot spends a Freeze (3 → 2) while Fire
        // stays at 5, so the later click is the one that counts.
        Do("click ArrowSelect.OnClick 1", "click ArrowSelect.OnClick 2");
        ShootAt(new Vector3(4, 9));
        Assert.Equal("5", UI.panelInGame.arrArrowButton[1].txtCount.text);
        Assert.Equal("2", UI.panelInGame.arrArrowButton[2].txtCount.text);
        Do("click ArrowSelect.OnClick 1");
        Assert.True(UI.panelInGame.arrArrowButton[1].isSelected);
        // A Fire shot at the archer's body takes Fire stock from 5 to 4 on both the slot text and
        // PlayerPrefs. The archer is burning after 20 frames and dead 60 frames later, which gives
        // one point.
        ShootAt(archer.body.transform.position);
        Assert.Equal("4", UI.panelInGame.arrArrowButton[1].txtCount.text);
        Assert.Equal(4, PlayerPrefs.GetInt("Fire"));
        Frames(20);
        Assert.Equal(CHAR_STATE.FIRE, archer.state);
        Frames(60);
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.Equal(1, Game.score);
    }

    [Fact]
    public void ArrowTypesFreezeBurnPoisonAndBlowUp()
    {
        Round();
        Character archer = Archer();
        // Freeze applied twice keeps the archer at FREEZE through frame 290 and back at IDLE by
        // frame 310.
        archer.SetCollisionLegLeft(Vector3.zero, Arrow(TYPE_ARROW.Freeze, TYPE_ARROW.Freeze));
        Assert.Equal(CHAR_STATE.FREEZE, archer.state);
        Frames(290);
        Assert.Equal(CHAR_STATE.FREEZE, archer.state);
        Frames(20);
        Assert.Equal(CHAR_STATE.IDLE, archer.state);
        archer.Explostion();

        archer = Archer();
        archer.SetCollisionLegLeft(Vector3.zero, Arrow(TYPE_ARROW.Freeze));
        // While the archer is frozen, one Default arrow kills it, and its body gets exactly
        // GameConfig.forceExplosion as velocity.
        archer.SetCollisionHandRight(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.Equal((Vector2)GameConfig.forceExplosion, archer.rigBody.velocity);

        archer = Archer();
        archer.SetCollisionLegRight(Vector3.zero, Arrow(TYPE_ARROW.Posion));
        Assert.Equal(CHAR_STATE.POSION, archer.state);
        Frames(70);
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.True(archer.effectPosion.activeSelf);

        archer = Archer();
        archer.SetCollisionHandLeft(Vector3.zero, Arrow(TYPE_ARROW.Default, TYPE_ARROW.Explosion));
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.True(archer.effectExplosion.activeSelf);
    }

    [Fact]
    public void HitsKillOnTheSecondBodyHitOrTheFirstHeadHitAndScoreOnce()
    {
        Round();
        Character archer = Archer();
        archer.SetCollisionBody(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(CHAR_STATE.IDLE, archer.state);
        Assert.Equal(0.5f, archer.health.GetPercent());
        archer.SetCollisionLegLeft(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        // A body hit first leaves the archer alive at half health, and a leg hit then kills it.
        // This third hit lands on a dead archer and must not score again, so score and coins both
        // stay at 1.
        archer.SetCollisionBody(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(1, Game.score);
        Assert.Equal(1, Game.coinInRound);

        archer = Archer();
        archer.typeCollision = TYPE_COLLISION.HEAD;
        // typeCollision is set to HEAD before the call. A head kill raises score and coins from 1
        // to 3, which is the +2 shown as "Headshot +2".
        archer.SetCollisionHead(Vector3.zero, Arrow(TYPE_ARROW.Default));
        Assert.Equal(CHAR_STATE.DEAD, archer.state);
        Assert.Equal(3, Game.score);
        Assert.Equal(3, Game.coinInRound);
        Assert.Contains(Host.All<TextDamage>(), t => t.gameObject.activeSelf && t.textMesh.text == "Headshot +2");
    }

    [Fact]
    public void SlotStockRunsOutBackToDefaultAndALongHoldGivesTheBowsSubType()
    {
        PlayerPrefs.SetInt(TYPE_ARROW.Freeze.ToString(), 1);
        PlayerPrefs.SetInt(GameConfig.TextBowUse, (int)BowType.Fire_Bow);
        Menu();
        PlayerPrefs.SetInt(GameConfig.ArrowSelect2, (int)TYPE_ARROW.Freeze);
        Do("click UIManager.Play", "click ArrowSelect.OnClick 2");
        // The single Freeze in stock is spent here (1 → 0), so the next shot from slot 2 falls
        // back to a Default arrow. ArrowControl.GetType is compared with a TYPE_ARROW, so it
        // returns the arrow type and not the runtime type.
        ShootAt(new Vector3(8, 4));
        Assert.Equal("0", UI.panelInGame.arrArrowButton[2].txtCount.text);
        ShootAt(new Vector3(8, 4));
        Assert.Equal(TYPE_ARROW.Default, Host.All<ArrowControl>().Last(a => a.isReleaseBow && a.gameObject.activeSelf).GetType());
        // After a 60-frame hold, slot 0 is selected instead of slot 2. The released arrow is
        // Default with sub-type Fire, and Fire matches the Fire_Bow set at the start.
        ShootAt(new Vector3(8, 4), holdFrames: 60);
        Assert.True(UI.panelInGame.arrArrowButton[0].imgSelect.activeSelf);
        Assert.False(UI.panelInGame.arrArrowButton[2].imgSelect.activeSelf);
        ArrowControl last = Host.All<ArrowControl>().Last(a => a.isReleaseBow && a.gameObject.activeSelf);
        Assert.Equal(TYPE_ARROW.Default, last.GetType());
        Assert.Equal(TYPE_ARROW.Fire, last.GetSubType());
    }

    [Fact]
    public void AnArchersAimedShotHitsThePlayer()
    {
        Round();
        Character archer = Archer();
        archer.SetHardMode(100, 1);
        // The round passes if the player takes at least one hit or dies before the limit of 600
        // given to Until.
        Until(() => Game.player.GetNumBeHit() > 0 || Game.player.state == CHAR_STATE.DEAD, 600);
        Assert.True(Game.player.health.GetPercent() < 1);
    }

    [Fact]
    public void ArchersShootOnTheirOwnUntilThePlayerDies()
    {
        Round();
        Archer();
        // This test gives no help to the archers, so the limit passed to Until is much larger
        // (20000) than in the aimed-shot test.
        Until(() => Game.player.state == CHAR_STATE.DEAD, 20000);
        Assert.True(Game.player.health.GetPercent() <= 0);
    }
}
