/*
 * Controls the main menu as a scene singleton: Awake keeps the first instance and destroys the
 * GameObject of any later one. Its button handlers load the single-player or two-player scene,
 * open store and social pages with Application.OpenURL, and log each press through FBAnalytics.
 * Start stops any music that is playing and starts the main-menu track on loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    private static MainMenuManager _instance;
    public PanelQuestControl panelQuest;
    /// <summary>
    /// These are store URL prefixes. ButtonRate adds the app's package id to the Android one.
    /// </summary>
    const string iOSURL = "itms-apps://itunes.apple.com/app/id";
    const string ANDROIDURL = "market://details?id=";

    public static MainMenuManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // A duplicate menu object destroys itself, so Instance always points to the first one.
        if (_instance == null) _instance = this;
        else Destroy(gameObject);
    }
    public void ButtonTwoPlayer()
    {
        // SceneManager.LoadScene finishes on a later frame, so the analytics call below still runs
        // on this object.
        SceneManager.LoadScene("TwoPlayer");
        FBAnalytics.Instance.OnPlay("TwoPlayer");
    }
    public void ButtonSinglePlayer()
    {
        SceneManager.LoadScene("SinglePlayer");
        FBAnalytics.Instance.OnPlay("SinglePlayer");
    }
    void Start()
    {
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.MainMenu, true);
    }
    public void ButtonRate()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        string link = ANDROIDURL + "com.example.archersfunny";
        Application.OpenURL(link);
        FBAnalytics.Instance.OnClickButton("BtnRate");
    }
    public void ButtonFaceBook()
    {
        string link = "https://www.facebook.com/ExampleStudio";
        Application.OpenURL(link);
        SoundManager.Instance.PlaySfx(SoundType.Click);
        FBAnalytics.Instance.OnClickButton("BtnFacebook");
    }

    public void ButtonMoreGame()
    {
        // This uses the store's search scheme to list the publisher's apps. Unlike the other
        // buttons, it plays no click sound.
        Application.OpenURL("market://search?q=pub:ExampleStudio");
        FBAnalytics.Instance.OnClickButton("BtnMoreGames");
    }
    public void ButtonTwitter()
    {
        string link = "https://twitter.com/";
        Application.OpenURL(link);
        SoundManager.Instance.PlaySfx(SoundType.Click);
        FBAnalytics.Instance.OnClickButton("BtnTwitter");
    }
    /// <summary>
    /// This only plays the click and logs the press; it opens no leaderboard.
    /// </summary>
    public void LeaderBoard()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        FBAnalytics.Instance.OnClickButton("BtnLeaderboard");
    }


}
