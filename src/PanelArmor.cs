/*
 * Runs the shop's armor tab. Init plays a click, re-runs Init on every ArmorElement so each one
 * reloads its saved state, and hides the shop description.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelArmor : MonoBehaviour
{
	public ArmorElement[] arrArmorElement;
    public void Init()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);

        for (int i = 0; i < arrArmorElement.Length; i++)
        {
            arrArmorElement[i].Init();
        }
        UIManager.Instance.panelShop.DeActiveDescrip();
    }
}
