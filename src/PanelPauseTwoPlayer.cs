/*
 * Pause popup for the two-player match. Showing it sets the game state to PAUSE, which stops
 * character and star updates and bow input, and fades in the panel and each direct child that has
 * a UIObjectMove.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PanelPauseTwoPlayer : MonoBehaviour
{
    public void ShowPopup()
    {
        TwoPlayerManager.Instance.gameState = GAME_STATE.PAUSE;
        gameObject.GetComponent<UIObjectMove>().FadeIn();
        for (int i = 0; i < transform.childCount; i++) 
        {
            UIObjectMove uiMove = transform.GetChild(i).GetComponent<UIObjectMove>();

            if (uiMove != null)
            {
                uiMove.FadeIn();
            }
        }
        gameObject.SetActive(true);
    }

    public void FadeOut()
    {
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove uiMove = transform.GetChild(i).GetComponent<UIObjectMove>();

            if (uiMove != null)
            {
                uiMove.FadeOut();
            }
        }
    }

    /// <summary>
    /// Sets PLAYING before TwoPlayerManager.Init restarts the match, then fades the popup out.
    /// </summary>
    public void RePlay()
    {
        TwoPlayerManager.Instance.gameState = GAME_STATE.PLAYING;
        TwoPlayerManager.Instance.Init();
        FadeOut();
    }

    public void ReSume()
    {
        TwoPlayerManager.Instance.gameState = GAME_STATE.PLAYING;
        FadeOut();
    }

    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
        gameObject.SetActive(false);
    }
}
