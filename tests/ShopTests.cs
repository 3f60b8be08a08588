/*
 * Checks the shop's purchases. The Shop helper writes the coin pref and the saved best before
 * opening the menu and the shop, so each test starts from a known balance. Items are bought with a
 * Buy click that costs coins, then equipped with a second Buy or, for arrows, an Equip click. Each
 * test asserts the coin total, the pref keys that record ownership and selection, the shop text
 * and the player's sprites or attached items.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    static void Shop(int coins, int best = 0)
    {
        // The coins and the best score are set before Menu so that the menu and the shop open with
        // these values.
        PlayerPrefs.SetInt(GameConfig.TextCoin, coins);
        Singleton<Profile>.Instance.SaveBestScore(best);
        Menu();
        Do("click UIManager.Shop");
    }

    [Fact]
    public void SkinsAreBoughtWithCoinsAndEquippedOnThePlayer()
    {
        // Skin 1 costs 50, so 300 becomes 250 in Game.coin, in the pref and in the gold label, and
        // ownership is stored as 1 under Char2.
        Shop(300);
        Assert.Equal("300", UI.panelShop.txtGold.text);
        Do("click SkinElement.Buy 1");
        Assert.Equal(250, Game.coin);
        Assert.Equal(250, PlayerPrefs.GetInt(GameConfig.TextCoin));
        Assert.Equal("250", UI.panelShop.txtGold.text);
        Assert.Equal(1, PlayerPrefs.GetInt(SkinType.Char2.ToString()));
        // A second Buy on the owned skin equips it: TextSkinUse becomes 1, the head takes that
        // skin's first sprite and the button reads ACTIVATED.
        Do("click SkinElement.Buy 1");
        Assert.Equal(1, PlayerPrefs.GetInt(GameConfig.TextSkinUse));
        Assert.Same(Game.arrSkin[1].arrSprite[0], Game.player.head.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("ACTIVATED", UI.panelShop.panelSkin.arrSkinElement[1].txtBtnName.text);
        Do("click ShopControl.Back");
        Assert.True(UI.panelMainMenu.activeSelf);
    }

    [Fact]
    public void TooFewCoinsSaysSoForSkinsArmorAndArrows()
    {
        Shop(10);
        foreach (string buy in new[] { "SkinElement.Buy 5", "ArmorElement.Buy 0", "ShopArrowElement.Buy 0" })
        {
            // The quest panel is hidden before each click, so finding it active proves that this
            // click reopened it with the not-enough message.
            UI.panelQuest.gameObject.SetActive(false);
            Do("click " + buy);
            Assert.True(UI.panelQuest.gameObject.activeSelf, buy);
            Assert.Equal("NOT ENOUGH COIN", UI.panelQuest.txtDescription.text);
        }
        // With only 10 coins nothing is charged and Char6 stays unowned.
        Assert.Equal(10, Game.coin);
        Assert.Equal(0, PlayerPrefs.GetInt(SkinType.Char6.ToString()));
    }

    [Fact]
    public void ABowNeedsTheBestScoreAndAConfirmationThenChangesThePlayersBow()
    {
        Shop(300);
        // With a best score of 0 the bow purchase is refused with no quest panel and no charge.
        Do("click PanelBow.Init", "click BowElement.Buy 1");
        Assert.False(UI.panelQuest.gameObject.activeSelf);
        Assert.Equal(300, Game.coin);

        // A round is played and left, then the shop is reopened with a best of 5. Buy now asks for
        // confirmation, and the coins drop from 300 to 200 only after the confirm button.
        Do("click ShopControl.Back", "click UIManager.Play", "frames 600", "click UIManager.BackToMainMenu");
        Shop(300, best: 5);
        Do("click BowElement.Buy 1");
        Assert.Equal("Do You Want To Buy?", UI.panelQuest.txtDescription.text);
        Assert.Equal(300, Game.coin);
        Do("click PanelQuestControl.BtnClick");
        Assert.Equal(200, Game.coin);
        Assert.Equal(1, PlayerPrefs.GetInt(BowType.Freeze_Bow.ToString()));
        // Buying again equips Freeze_Bow: TextBowUse holds its enum value and the bow sprite
        // becomes arrSpriteBow[1].
        Do("click BowElement.Buy 1");
        Assert.Equal((int)BowType.Freeze_Bow, PlayerPrefs.GetInt(GameConfig.TextBowUse));
        Assert.Same(Game.arrSpriteBow[1], Game.player.bowControl.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("READY", UI.panelShop.panelBow.arrBowElement[0].txtBtnName.text);
    }

    [Fact]
    public void BoughtArmorSitsOnThePlayersHead()
    {
        Shop(300);
        // The first Buy costs 50 and the second equips ArmorHead1. The player's single item is
        // parented to the head at positionArmor.
        Do("click PanelArmor.Init", "click ArmorElement.Buy 0", "click ArmorElement.Buy 0");
        Assert.Equal(250, Game.coin);
        Assert.Equal((int)ItemType.ArmorHead1, PlayerPrefs.GetInt(GameConfig.TextArmorUse));
        Item armor = Game.player.lstItem.Single();
        Assert.Equal(ItemType.ArmorHead1, armor.type);
        Assert.Same(Game.player.head.transform, armor.transform.parent);
        Assert.Equal(Game.player.positionArmor.transform.position, armor.transform.position);
    }

    [Fact]
    public void ArrowsComeFiveAtATimeFillAFreeSlotAndASlotEmptiesOnAClick()
    {
        Shop(300);
        // One buy adds 5 Fire arrows for 20 coins, taking 300 to 280, and the count is stored
        // under the arrow type's name.
        Do("click PanelArrow.Init", "click ShopArrowElement.Buy 1");
        Assert.Equal(5, PlayerPrefs.GetInt(TYPE_ARROW.Fire.ToString()));
        Assert.Equal("5", UI.panelShop.panelArrow.arrArrowElement[1].txtNumber.text);
        Assert.Equal(280, Game.coin);
        // Equipping fills btnArrowSelect2, saves its choice under ArrowSelect1 and shows the
        // element's description.
        Do("click ShopArrowElement.Equip 1");
        Assert.Equal(TYPE_ARROW.Fire, UI.panelShop.btnArrowSelect2.type);
        Assert.Equal((int)TYPE_ARROW.Fire, PlayerPrefs.GetInt(GameConfig.ArrowSelect1));
        Assert.True(UI.panelShop.txtDescription.transform.parent.gameObject.activeSelf);
        Assert.Equal(UI.panelShop.panelArrow.arrArrowElement[1].txtDesc, UI.panelShop.txtDescription.text);
        // Equipping the same arrow again leaves btnArrowSelect3 empty, and 150 frames later the
        // description panel is hidden.
        Do("click ShopArrowElement.Equip 1");
        Assert.Equal(TYPE_ARROW.Null, UI.panelShop.btnArrowSelect3.type);
        Frames(150);
        Assert.False(UI.panelShop.txtDescription.transform.parent.gameObject.activeSelf);

        // Clicking slot button 1 empties btnArrowSelect2 and its pref, and in-game arrow button 1
        // starts empty too.
        Do("click BtnArrowSelect.OnClick 1");
        Assert.Equal(TYPE_ARROW.Null, UI.panelShop.btnArrowSelect2.type);
        Assert.Equal((int)TYPE_ARROW.Null, PlayerPrefs.GetInt(GameConfig.ArrowSelect1));
        Do("click ShopControl.Back", "click UIManager.Play");
        Assert.Equal(TYPE_ARROW.Null, UI.panelInGame.arrArrowButton[1].type);
    }
}
