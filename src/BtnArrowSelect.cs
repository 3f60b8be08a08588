/*
 * Runs a shop slot that shows an arrow type picked for the loadout. Clicking a slot that isn't
 * Default clears it to Null and shows the Null icon. Then, for panelShop's btnArrowSelect2 and
 * btnArrowSelect3, each one that now holds Null has Null saved to "Arrow1" or "Arrow2" in turn.
 * Both checks run on every click, so a slot that was already empty is saved as Null too.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnArrowSelect : MonoBehaviour
{
    public Image img;
    public TYPE_ARROW type;
    public void SetImage(Sprite sprite, TYPE_ARROW type)
    {
        img.sprite = sprite;
        this.type = type;
    }
    public void OnClick()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (type != TYPE_ARROW.Default)
        {
            type = TYPE_ARROW.Null;
            img.sprite = GameManager.Instance.arrIconArrow[(int)TYPE_ARROW.Null];
            if(UIManager.Instance.panelShop.btnArrowSelect2.type == TYPE_ARROW.Null)
            {
                PlayerPrefs.SetInt("Arrow1", (int)TYPE_ARROW.Null);
            }
            if (UIManager.Instance.panelShop.btnArrowSelect3.type == TYPE_ARROW.Null)
            {
                PlayerPrefs.SetInt("Arrow2", (int)TYPE_ARROW.Null);
            }
        }
    }
}
