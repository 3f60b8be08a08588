/*
 * Shows Unity Ads videos and sends a finished rewarded video to a single reward handler.
 * onWatchVideoCompleted is one static slot: AddReviveEvent, AddGetShieldEvent or
 * AddDoubleCoinEvent picks revive, shield or double coins before ShowRewardedVideo, and each call
 * replaces the previous choice. Awake installs the double-coin handler as the default and keeps
 * the first instance alive across scene loads. A skipped or failed video shows a notice instead of
 * a reward.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    public static UnityEngine.Events.UnityAction<bool> onWatchVideoCompleted;

    public string rewardedVideo = "rewardedVideo";

    public static UnityAdsManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // If Instance is read before any Awake has run, this finds an instance in the
                // scene and keeps it alive across scene loads.
                m_Instance = FindObjectOfType<UnityAdsManager>();
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            onWatchVideoCompleted = OnWatchVideoCompleted;
            DontDestroyOnLoad(this);
        }
        else if (this != m_Instance)
        {
            Destroy(gameObject);
        }
    }

    public void AddReviveEvent()
    {
        onWatchVideoCompleted = OnVideoCompletedRivive;
    }
    public void AddGetShieldEvent()
    {
        onWatchVideoCompleted = OnVideoCompletedGetShield;
    }

    public void AddDoubleCoinEvent()
    {
        onWatchVideoCompleted = OnWatchVideoCompleted;
    }

    public void ShowVideo()
    {
        Debug.Log("ShowVideo");
        if (Advertisement.IsReady())
            Advertisement.Show();
    }

    public void ShowRewardVideo()
    {
        ShowRewardedVideo(VideoLocation.UnlockPlayer);
    }

    public void ShowRewardedVideo(VideoLocation location = VideoLocation.UnlockPlayer)
    {
        Debug.Log("ShowRewardedVideo " + location.ToString());
        FBAnalytics.Instance.WatchVideoAds();
        m_VideoLocation = location;

        var options = new ShowOptions { resultCallback = ShowRewardVideoCallback };

        // When no ad is ready, nothing is shown and the callback never runs, so the player sees
        // neither a reward nor a notice. The analytics event above is still logged.
        if (Advertisement.IsReady())
            Advertisement.Show(rewardedVideo, options);
    }

    void ShowRewardVideoCallback(ShowResult results)
    {
        switch (results)
        {
            // Only a Finished result pays out, through whichever handler sits in the slot when the
            // video ends.
            case ShowResult.Finished:
                {
                    Debug.Log("Ad Finished. Rewarding player...");
                    if (onWatchVideoCompleted != null)
                        onWatchVideoCompleted(true);
                    break;
                }
            case ShowResult.Skipped:
            case ShowResult.Failed:
                {
                    Debug.Log("Ad failed");
                    UIManager.Instance.panelQuest.Init("Watching video is not complete");
                    break;
                }
        }
    }

    public bool IsReady()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// Doubles the round's coins by adding coinInRound once more. For example, 15 round coins adds
    /// 15 more, while the notice reads "+ 30".
    /// </summary>
    public void OnWatchVideoCompleted(bool isComplete)
    {
        if (isComplete)
        {
            UIManager.Instance.panelQuest.Init("Recieve x2 Coin + " + GameManager.Instance.coinInRound * 2);
            GameManager.Instance.AddCoin(GameManager.Instance.coinInRound);
            UIManager.Instance.panelResult.SetCoin(GameManager.Instance.coinInRound);
            UIManager.Instance.panelResult.btnAds.SetActive(false);
        }
    }

    public void OnVideoCompletedRivive(bool isComplete)
    {
        if (isComplete)
        {
            UIManager.Instance.riviePanel.FadeOut();
            GameManager.Instance.Rivive();
            UIManager.Instance.riviePanel.SetRivive();
        }
    }
    /// <summary>
    /// Setting gameState back to PLAYING after the shield is added resumes the game.
    /// </summary>
    public void OnVideoCompletedGetShield(bool isComplete)
    {
        if (isComplete)
        {
            UIManager.Instance.panelGetShield.FadeOut();
            GameManager.Instance.player.AddShield();
            GameManager.Instance.gameState = GAME_STATE.PLAYING;
        }
    }

    VideoLocation m_VideoLocation;

    private static UnityAdsManager m_Instance;
}
