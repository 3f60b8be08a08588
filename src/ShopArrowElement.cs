/*
 * Runs a shop entry for one consumable arrow type. Each purchase costs price coins and adds 5 to
 * the stock saved under the type's enum name, the same key ArrowSelect reads during play. Equip
 * asks panelShop whether the type can go into a loadout slot. If so, it passes the type's icon and
 * the type to SetArrowSelect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ShopArrowElement : MonoBehaviour
{
    public int price;
    public TYPE_ARROW type;
    public Text txtNumber;
    public Text txtPrice;
    public Image imgAvatar;
    public string txtDesc;
    public Sprite spriteBGPress;
    Button mBtnBG;
    SpriteState mSpriteState;
    public void Init()
    {
        mBtnBG = gameObject.GetComponent<Button>();
        mSpriteState = new SpriteState();
        mSpriteState.pressedSprite = spriteBGPress;
        mBtnBG.spriteState = mSpriteState;
        // The label shows the saved stock, which is 0 for a type never bought.
        txtNumber.text = PlayerPrefs.GetInt(type.ToString()).ToString();
        txtPrice.text = "" + price;
    }
    public void Buy()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (GameManager.Instance.coin >= price)
        {
            // Each purchase adds 5 to the stock, so 3 becomes 8. The new value is read back to
            // refresh the label.
            PlayerPrefs.SetInt(type.ToString(),PlayerPrefs.GetInt(type.ToString()) + 5);
            txtNumber.text = PlayerPrefs.GetInt(type.ToString()) + string.Empty;
            GameManager.Instance.AddCoin(-price);
            FBAnalytics.Instance.OnBuyEvent("BuyArrow", type.ToString());
        }
        else UIManager.Instance.panelQuest.Init("NOT ENOUGH COIN");
    }
    public void Equip()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // There must be at least one arrow in stock, and panelShop.CheckTypeSelect must accept the
        // type. If not, only the description is shown.
        if (PlayerPrefs.GetInt(type.ToString()) > 0 && UIManager.Instance.panelShop.CheckTypeSelect(type))
        {
            UIManager.Instance.panelShop.SetArrowSelect(GameManager.Instance.arrIconArrow[(int)type], type);
            
        }
        SetDescription();
    }
    public void SetDescription()
    {
        UIManager.Instance.panelShop.SetDescrip(txtDesc);
    }
}
