/*
 * Runs the shop's bow tab. Init plays a click, re-runs Init on every BowElement so each one
 * reloads its saved state, and hides the description.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelBow : MonoBehaviour
{
	public BowElement[] arrBowElement;
    public void Init()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        for (int i = 0; i < arrBowElement.Length; i++)
        {
            arrBowElement[i].Init();
        }
        UIManager.Instance.panelShop.DeActiveDescrip();
    }
}
