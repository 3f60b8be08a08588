/*
 * Plays a click sound, re-initializes every skin element in the panel, then hides the shop panel's
 * description.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelSkin : MonoBehaviour
{
    public SkinElement[] arrSkinElement;
    public void Init()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // With an empty array, the loop does nothing and the description is still hidden.
        for (int i = 0; i < arrSkinElement.Length; i++)
        {
            arrSkinElement[i].Init();
        }
        UIManager.Instance.panelShop.DeActiveDescrip();
    }
}
