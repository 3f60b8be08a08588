/*
 * Runs an in-game arrow picker button. Init shows the icon for an arrow type and, except for Null
 * and Default, the stock count saved under the type name. OnClick makes this the only selected
 * button in PanelInGame.arrArrowButton and tells GameManager which arrow to use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSelect : MonoBehaviour
{
    public TYPE_ARROW type;
    public bool isSelected;
    public GameObject imgSelect;
    public Image imgIcon;
    public Text txtCount;
    public void Init(TYPE_ARROW type)
    {
        this.type = type;
        imgIcon.sprite = GameManager.Instance.arrIconArrow[(int)type];
        imgSelect.SetActive(false);
        isSelected = false;
        if (type == TYPE_ARROW.Null || type == TYPE_ARROW.Default)
        {
            txtCount.text = string.Empty;
        }
        else txtCount.text = "" + PlayerPrefs.GetInt(type.ToString());
        

    }
    public void OnClick()
    {
        // This reads as (not selected and stock above 0) or Default. The Default button always
        // selects. A second click on a selected button falls to the last branch and goes back to
        // Default.
        if(!isSelected && PlayerPrefs.GetInt(type.ToString()) > 0 || type == TYPE_ARROW.Default)
        {       
            GameManager.Instance.SetArrowType(type);
            for (int i = 0; i < UIManager.Instance.panelInGame.arrArrowButton.Length; i++)
            {
                UIManager.Instance.panelInGame.arrArrowButton[i].imgSelect.SetActive(false);
                UIManager.Instance.panelInGame.arrArrowButton[i].isSelected = false;
            }
            isSelected = true;
            imgSelect.SetActive(true);
        }
        else if(type == TYPE_ARROW.Default)
        {

        }
        else
        {
            GameManager.Instance.SetArrowType(TYPE_ARROW.Default);
            isSelected = false;
            imgSelect.SetActive(false);
        }

    }
    public void DeSelect()
    {
        if (type == TYPE_ARROW.Default) return;
        isSelected = false;
        imgSelect.SetActive(false);
        // Turns the highlight back on for element 0, the slot PanelInGame.Init leaves as set in
        // the scene.
        UIManager.Instance.panelInGame.arrArrowButton[0].imgSelect.SetActive(true);
    }
    public bool CheckSelect()
    {
        return isSelected;
    }
    public void SetCount (int count)
    {
        txtCount.text = "" + count;
    }
}
