/*
 * Runs a message dialog with one button. Init clears the old callback, shows the text and stores
 * the optional new callback. BtnClick runs that callback, if there is one, and then hides the
 * dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelQuestControl : MonoBehaviour
{
    public Text txtDescription;
    public delegate void CallBack();
    CallBack callBack;
    public void Init(string description, CallBack callBack = null)
    {
        // This is cleared first because the callback is added with +=. Otherwise handlers from
        // earlier prompts would pile up and all run on one click.
        this.callBack = null;
        txtDescription.text = description;
        gameObject.SetActive(true);
        this.callBack += callBack;
    }
    public void BtnClick()
    {
        if(callBack!=null)
        callBack();
        gameObject.SetActive(false);
    }
}
