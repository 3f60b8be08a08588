/*
 * Runs the end-of-round results screen. Init fills in the score, the coins earned this round and
 * the best score from Profile. It shows the new-score badge when the score is at least the stored
 * best, then fades the panel and its children in. Play starts a new round through GameManager, and
 * Back loads the MainMenu scene. ShowAdsVideo registers a double-coin event before showing a
 * rewarded video. SetCoin rewrites the coin text for callers that change it after Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelResult : MonoBehaviour
{
    public GameObject btnAds;
    public Text txtScore;
    public Text txtBestScore;
    public Text txtCoin;
    public GameObject newScore;
    const string iOSURL = "itms-apps://itunes.apple.com/app/id";
    const string ANDROIDURL = "market://details?id=";
    public void Init()
    {
        // The badge is hidden first so a result shown earlier doesn't leave it on.
        newScore.SetActive(false);
        txtScore.text = "Score : " + GameManager.Instance.score;
        txtCoin.text = "" + GameManager.Instance.coinInRound;
        txtBestScore.text = "Best : " + Singleton<Profile>.Instance.GetBestScore();
        // Because the check uses >=, a tie also shows the badge. For example, a score of 120
        // against a best of 120 shows it.
        if (GameManager.Instance.score >= Singleton<Profile>.Instance.GetBestScore())
        {
            newScore.SetActive(true);
        }
        FadeIn();
        gameObject.SetActive(true);
    }
    void FadeIn()
    {
        gameObject.GetComponent<UIObjectMove>().FadeIn();
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove ui = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (ui != null)
            {
                ui.FadeIn();

            }
        }
    }
    void FadeOut()
    {
        // Only the root fade gets true; each child gets the version with no arguments.
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove ui = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (ui != null)
            {
                ui.FadeOut();
            }
        }
    }
    public void Play()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        GameManager.Instance.MainMenuState();
        GameManager.Instance.Play();
        FadeOut();
    }
    public void Back()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // This leaves the game scene entirely instead of fading the panel out.
        SceneManager.LoadScene("MainMenu");
    }
    public void BtnRate()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        string link = ANDROIDURL + "com.example.archersfunny";
        Application.OpenURL(link);
    }
    public void BtnLeaderboard()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
    }
    /// <summary>
    /// The double-coin event is registered before the video is shown.
    /// </summary>
    public void ShowAdsVideo()
    {
        UnityAdsManager.Instance.AddDoubleCoinEvent();
        UnityAdsManager.Instance.ShowRewardVideo();
    }
    public void SetCoin(int coin)
    {
        txtCoin.text = string.Empty + coin;
    }
}
