/*
 * Runs the revive offer. Once the player picks the video, mIsRivive blocks the cancel path, so a
 * later cancel press can't end the game during the revive. Init clears the flag each time the
 * panel opens. A cancel while the flag is clear fades the panel out and calls
 * GameManager.GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class RivivePanel : MonoBehaviour
{
    UIObjectMove mUIMove;
    bool mIsRivive;
    public void Init()
    {
        gameObject.SetActive(true);
        mIsRivive = false;
        FadeIn();
    }
    public void FadeOut()
    {
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                mUIMove.FadeOut();
            }
        }
    }
    public void FadeIn()
    {
        gameObject.GetComponent<UIObjectMove>().FadeIn();
        for (int i = 0; i < transform.childCount; i++)
        {
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                mUIMove.FadeIn();
            }
        }
    }
    public void BtnYes()
    {
        // The flag is set before the video starts, so cancel is already blocked while the ad
        // plays.
        mIsRivive = true;
        UnityAdsManager.Instance.AddReviveEvent();
        UnityAdsManager.Instance.ShowRewardVideo();
        
    }
    /// <summary>
    /// This sets the same flag from outside. Only Init clears it.
    /// </summary>
    public void SetRivive()
    {
        mIsRivive = true;
    }
    public void BtnCancle()
    {
        if (mIsRivive)
            return;
        FadeOut();
        GameManager.Instance.GameOver();
    }
}
