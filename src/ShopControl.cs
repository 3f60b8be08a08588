/*
 * Runs the shop screen. Init slides in the shop and its panels, restores the two saved arrow slots
 * from PlayerPrefs keys Arrow1 and Arrow2, and shows the saved coin count. SetArrowSelect fills
 * the first empty slot and saves it. CheckTypeSelect reports whether an arrow type is still free
 * to pick. Back slides everything out and reopens the main menu. A timed description popup is
 * shown through SetDescrip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopControl : MonoBehaviour
{
    public BtnArrowSelect btnArrowSelect1;
    public BtnArrowSelect btnArrowSelect2;
    public BtnArrowSelect btnArrowSelect3;
    public PanelArmor panelArmor;
    public PanelArrow panelArrow;
    public PanelSkin panelSkin;
    public PanelBow panelBow;
    public Text txtGold;
    public Text txtDescription;

    public void Init()
    {
        // Fades in the root, each direct child and each child of the first child, skipping any
        // without a UIObjectMove.
        gameObject.GetComponent<UIObjectMove>().FadeIn(false);
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            UIObjectMove uiMove = transform.GetChild(0).GetChild(i).GetComponent<UIObjectMove>();
            if (uiMove != null)
            {
                uiMove.FadeIn(false);
            }
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove uiMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (uiMove != null)
            {
                uiMove.FadeIn(false);
            }
        }

        gameObject.SetActive(true);
        panelSkin.Init();
        // Slot 1 is always the default arrow.
        btnArrowSelect1.SetImage(GameManager.Instance.arrIconArrow[0], TYPE_ARROW.Default);
        // The saved int is both the icon index and the arrow type. A missing key reads as 0, which
        // shows the same icon as slot 1.
        btnArrowSelect2.SetImage(GameManager.Instance.arrIconArrow[PlayerPrefs.GetInt("Arrow1")], (TYPE_ARROW)PlayerPrefs.GetInt("Arrow1"));
        btnArrowSelect3.SetImage(GameManager.Instance.arrIconArrow[PlayerPrefs.GetInt("Arrow2")], (TYPE_ARROW)PlayerPrefs.GetInt("Arrow2"));
        txtGold.text = PlayerPrefs.GetInt("Coin") + "";
    }

    public void SetArrowSelect(Sprite sprite, TYPE_ARROW type)
    {
        // Slot 2 fills before slot 3; when both are taken the call does nothing.
        if (btnArrowSelect2.type == TYPE_ARROW.Null)
        {
            btnArrowSelect2.SetImage(sprite, type);
            PlayerPrefs.SetInt("Arrow1", (int)type);
        } else if (btnArrowSelect3.type == TYPE_ARROW.Null)
        {
            btnArrowSelect3.SetImage(sprite, type);
            PlayerPrefs.SetInt("Arrow2", (int)type);
        }
    }

    public void Back()
    {
        // UIObjectMove runs its callback right away, so the description popup starts hiding as the
        // shop begins fading out.
        gameObject.GetComponent<UIObjectMove>().FadeOut(true, DeActiveDescrip);
        SoundManager.Instance.PlaySfx(SoundType.Click);
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            UIObjectMove uiMove = transform.GetChild(0).GetChild(i).GetComponent<UIObjectMove>();
            if (uiMove != null)
            {
                uiMove.FadeOut(false);
            }
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove uiMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (uiMove != null)
            {
                uiMove.FadeOut(false);
            }
        }
        // The main menu shows immediately instead of waiting for the shop's fade to finish.
        UIManager.Instance.panelMainMenu.SetActive(true);
    }

    public void SetCoin()
    {
        // Reads the live coin value from GameManager, unlike Init, which reads PlayerPrefs.
        txtGold.text =  GameManager.Instance.coin + "";
    }

    public void SetDescrip(string txtDes)
    {
        txtDescription.text = txtDes;
        // Hands DeActiveDescrip to the popup parent's TimeToLive and slides the popup in.
        txtDescription.transform.parent.GetComponent<TimeToLive>().Init(DeActiveDescrip);
        txtDescription.transform.parent.GetComponent<UIObjectMove>().FadeIn(false);
    }

    public void DeActiveDescrip()
    {
        txtDescription.transform.parent.GetComponent<UIObjectMove>().FadeOut(true, null);
    }
    /// <summary>
    /// True means the type is in none of the three slots and can still be selected.
    /// </summary>
    public bool CheckTypeSelect(TYPE_ARROW type)
    {
        if(btnArrowSelect1.type == type ||
        btnArrowSelect2.type == type ||
        btnArrowSelect3.type == type)
        {
            return false;
        }else
        {
            return true;
        }
    }
}
