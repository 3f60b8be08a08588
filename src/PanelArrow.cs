/*
 * Runs the shop's arrow tab. Init plays a click, re-runs Init on every ShopArrowElement so the
 * stock and prices refresh, and hides the shop description.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelArrow : MonoBehaviour
{
	public ShopArrowElement[] arrArrowElement;
    public void Init()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        for (int i = 0; i < arrArrowElement.Length; i++)
        {
            arrArrowElement[i].Init();
        }
        UIManager.Instance.panelShop.DeActiveDescrip();
    }
}
