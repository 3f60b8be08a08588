/*
 * Switches between the two-player screens. SetResult and InitUIMainGame each call Reset first,
 * which hides the in-game, result and pause panels, and then open only the panel they need. Pause
 * and RateCheck hand off to the pause popup and the rating panel.
 */
using UnityEngine;

public class UIManagerTwoPlayer : MonoBehaviour
{
    public static UIManagerTwoPlayer Instance => _instance;

    public InGameTwoPlayer inGamePanel;

    public TwoPlayerResult resultPanel;

    public PanelPauseTwoPlayer panelPause;

    public RateUsManager panelRate;
    static UIManagerTwoPlayer _instance;
    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }


    public void Reset()
    {
        inGamePanel.Reset();
        resultPanel.Reset();

        panelPause.gameObject.SetActive(false);
    }

    public void SetResult()
    {
        Reset();
        resultPanel.Init();
    }

    public void InitUIMainGame()
    {
        Reset();
        inGamePanel.Init();
    }

    public void Pause()
    {
        panelPause.ShowPopup();
    }

    public void RateCheck()
    {
        panelRate.CheckIfPromptRateDialogue();
    }
}
