/*
 * Drives the result panel for the two-player mode. Init names the player with the higher score as
 * the winner, so a tie reads "Player2 Win", fades in the panel and its direct children, then shows
 * it. Replay restarts the round through the manager, Back loads the main menu scene, and
 * ButtonRate opens the store page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TwoPlayerResult : MonoBehaviour
{
    public Text txtWiner;

    private const string iOSURL = "itms-apps://itunes.apple.com/app/id";

    private const string ANDROIDURL = "market://details?id=";

    public void Init()
    {
        if (TwoPlayerManager.Instance.scorePlayer1 > TwoPlayerManager.Instance.scorePlayer2)
        {
            txtWiner.text = "Player1 Win";
        }
        else
        {
            txtWiner.text = "Player2 Win";
        }
        FadeIn();
        gameObject.SetActive(true);
    }
    void FadeIn()
    {
        gameObject.GetComponent<UIObjectMove>().FadeIn(false);
        // Only direct children are faded, and children without UIObjectMove are skipped.
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove obj = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (obj != null)
            {
                obj.FadeIn(false);
            }
        }
    }

    void FadeOut()
    {
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove obj = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (obj != null)
            {
                obj.FadeOut(false);
            }
        }
    }

    public void Replay()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // The manager's Init already hides this panel, through the UI manager's Reset, before the
        // SetActive call below.
        TwoPlayerManager.Instance.Init();
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    public void Back()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        SceneManager.LoadScene("MainMenu");
    }

    public void ButtonRate()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        string url = "market://details?id=com.example.archersgame";
        Application.OpenURL(url);
    }
}
