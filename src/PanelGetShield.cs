/*
 * Runs a popup that offers a shield for watching a rewarded video. Init turns the popup on and
 * fades in its own UIObjectMove and each direct child that has one. FadeOut does the reverse and
 * passes true only to the root.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelGetShield : MonoBehaviour
{
    /// <summary>
    /// This is a scratch reference, reused for each child's UIObjectMove during the fade loops.
    /// </summary>
    UIObjectMove mUIMove;
    public void Init()
    {
        gameObject.SetActive(true);
        FadeIn();
    }
    public void FadeOut()
    {
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            // Children without a UIObjectMove are skipped.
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
        UnityAdsManager.Instance.AddGetShieldEvent();
        // The popup stays open here, and the game state is left unchanged.
        UnityAdsManager.Instance.ShowRewardVideo();
    }
    public void BtnCancle()
    {
        FadeOut();
        // Declining fades the popup out and puts the game straight back into PLAYING.
        GameManager.Instance.gameState = GAME_STATE.PLAYING;
    }
}
