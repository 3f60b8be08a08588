/*
 * Runs one bow entry in the shop, with the same three states and sprite indexes as the armor
 * entries. The equipped bow is saved under "Bow". To buy, the player needs enough coins and a
 * highScore of at least scoreUnlock, and must confirm in a dialog. Buy passes Unlock to panelQuest
 * as its callback, so coins are spent only when the player confirms. Equip saves the choice,
 * rebuilds the player and refreshes every bow entry through PanelBow.Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class BowElement : MonoBehaviour
{
    /// <summary>
    /// Indexes 0 to 2 are the normal backgrounds for locked, owned and equipped, and 3 to 5 are the
    /// matching pressed ones.
    /// </summary>
    public Sprite[] arrSpriteBG;
    public Sprite[] arrSpriteButton;
    public Image imgButton;
    public Image imgBG;
    public GameObject coin;
    /// <summary>
    /// This is the least GameManager.highScore that lets the buy prompt open. For example, with
    /// scoreUnlock 50 and highScore 49, no prompt opens even with enough coins.
    /// </summary>
    public int scoreUnlock;
    public Text txtPrice;
    public Text txtBtnName;
    public int price;
    bool mIsUnLock;
    bool mActive;
    Button mBtnBG;
    SpriteState mSpriteState;
    public BowType type;
    string mTextActive = "ACTIVATED";
    string mTextReady = "READY";
    public string txtDesc;
    public void Init()
    {
        mBtnBG = gameObject.GetComponent<Button>();
        mSpriteState = new SpriteState();
        if (PlayerPrefs.GetInt(type.ToString()) < 1)
        {
            txtPrice.gameObject.SetActive(true);
            txtPrice.text = "" + price;
            txtBtnName.gameObject.SetActive(false);
            mIsUnLock = false;
            imgBG.sprite = arrSpriteBG[0];
            imgButton.sprite = arrSpriteButton[0];
            mSpriteState.pressedSprite = arrSpriteBG[3];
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
        }
        if (PlayerPrefs.GetInt("Bow") == (int)type)
        {
            txtPrice.gameObject.SetActive(false);
            txtBtnName.gameObject.SetActive(true);
            txtBtnName.text = mTextActive;
            imgBG.sprite = arrSpriteBG[2];
            imgButton.sprite = arrSpriteButton[2];
            mSpriteState.pressedSprite = arrSpriteBG[5];
        }
        mBtnBG.spriteState = mSpriteState;
    }
    public void Buy()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (mIsUnLock)
        {
            Equip();

        }
        else if (GameManager.Instance.coin >= price && GameManager.Instance.highScore >= scoreUnlock)
        {
            UIManager.Instance.panelQuest.Init("Do You Want To Buy?", Unlock);
            
        }
        // This runs on every path, so the description shows this bow whether it was equipped,
        // offered or out of reach.
        SetDescription();
    }
    /// <summary>
    /// PanelQuestControl.BtnClick calls this after the player confirms. It relies on the coin and
    /// score checks Buy made when the dialog opened.
    /// </summary>
    public void Unlock()
    {
        PlayerPrefs.SetInt(type.ToString(), 1);
        GameManager.Instance.AddCoin(-price);
        mIsUnLock = true;
        txtPrice.gameObject.SetActive(false);
        txtBtnName.gameObject.SetActive(true);
        txtBtnName.text = mTextReady;
        imgBG.sprite = arrSpriteBG[1];
        imgButton.sprite = arrSpriteButton[1];
        // The pressed sprite switches to the owned look at once. The struct is then assigned back
        // to the button, because only that assignment updates it.
        mSpriteState.pressedSprite = arrSpriteBG[4];
        gameObject.GetComponent<Button>().spriteState = mSpriteState;
        coin.SetActive(false);
        FBAnalytics.Instance.OnBuyEvent("BuyBow", type.ToString());
    }
    void Equip()
    {
        PlayerPrefs.SetInt("Bow", (int)type);
        imgBG.sprite = arrSpriteBG[2];
        imgButton.sprite = arrSpriteButton[2];
        GameManager.Instance.player.Init(CHAR_TYPE.PLAYER);
        UIManager.Instance.panelShop.panelBow.Init();
    }
    public void SetDescription()
    {
        UIManager.Instance.panelShop.SetDescrip(txtDesc);
    }
}
