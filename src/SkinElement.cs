/*
 * Displays one skin entry in the shop and handles buying or equipping it. The entry has three
 * looks: locked (sprites 0 and 3), owned (1 and 4) and equipped (2 and 5). The skin type's name is
 * the PlayerPrefs key, set to 1 once bought. SkinUse stores the equipped type as an int. Buy
 * charges coins for a locked skin; on an owned skin it equips it, reinitializes the player and
 * refreshes the skin panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SkinElement : MonoBehaviour
{
    public Sprite[] arrSpriteBG;
    public Sprite[] arrSpriteButton;
    public Image imgButton;
    public Image imgBG;
    public GameObject coin;
    public Text txtPrice;
    public Text txtBtnName;
    public int price;
    public SkinType type;
    private bool mIsUnLock;
    private bool mActive;
    private Button btnBG;
    private SpriteState mSpriteState;
    private String mTextActive = "ACTIVATED";
    private String mTextReady = "READY";

    public void Init()
    {
        btnBG = gameObject.GetComponent<Button>();
        mSpriteState = new SpriteState();
        // Any value below 1, including a missing key, counts as not bought.
        if (PlayerPrefs.GetInt(type.ToString()) < 1)
        {
            txtPrice.gameObject.SetActive(true);
            txtPrice.text = price + "";
            txtBtnName.gameObject.SetActive(false);
            mIsUnLock = false;
            imgBG.sprite = arrSpriteBG[0];
            imgButton.sprite = arrSpriteButton[0];
            mSpriteState.pressedSprite = arrSpriteBG[3];
            btnBG.spriteState = mSpriteState;
        }
        else
        {
            mIsUnLock = true;
            txtBtnName.text = mTextReady;
            txtBtnName.gameObject.SetActive(true);
            txtPrice.gameObject.SetActive(false);
            imgBG.sprite = arrSpriteBG[1];
            imgButton.sprite = arrSpriteButton[1];
            mSpriteState.pressedSprite = arrSpriteBG[4];
            btnBG.spriteState = mSpriteState;
        }
        // Being equipped overrides the owned or locked look set above.
        if (PlayerPrefs.GetInt("SkinUse") == (int)type)
        {
            txtPrice.gameObject.SetActive(false);
            txtBtnName.gameObject.SetActive(true);
            txtBtnName.text = mTextActive;
            imgBG.sprite = arrSpriteBG[2];
            imgButton.sprite = arrSpriteButton[2];
            mSpriteState.pressedSprite = arrSpriteBG[5];
            btnBG.spriteState = mSpriteState;
        }
    }

    public void Buy()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);

        if (mIsUnLock)
        {
            Equip();
        }
        else
        {
            // Buying is allowed when coins equal the price; with 100 coins and a price of 80, the
            // skin unlocks and 20 coins remain.
            if (GameManager.Instance.coin >= price)
            {
                PlayerPrefs.SetInt(type.ToString(), 1);
                // A negative amount deducts the price through GameManager.
                GameManager.Instance.AddCoin(-price);
                mIsUnLock = true;
                txtPrice.gameObject.SetActive(false);
                txtBtnName.gameObject.SetActive(true);
                txtBtnName.text = mTextReady;
                imgBG.sprite = arrSpriteBG[1];
                imgButton.sprite = arrSpriteButton[1];
                // Hides the coin icon now that no price applies.
                coin.SetActive(false);
                FBAnalytics.Instance.OnBuyEvent("BuySkin", type.ToString());
            }
            else
            {
                // Shows a message instead of buying; nothing is saved.
                UIManager.Instance.panelQuest.Init("NOT ENOUGH COIN");
            }
        }
    }

    private void Equip()
    {
        PlayerPrefs.SetInt("SkinUse", (int)type);
        imgBG.sprite = arrSpriteBG[2];
        imgButton.sprite = arrSpriteButton[2];
        // Reinitializes the player as PLAYER after SkinUse is saved, so the new skin is applied.
        GameManager.Instance.player.Init(CHAR_TYPE.PLAYER);
        // Re-runs the skin panel's Init after the choice is stored, so the entries can redraw from
        // the new SkinUse value.
        UIManager.Instance.panelShop.panelSkin.Init();
    }
}
