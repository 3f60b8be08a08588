/*
 * Acts as the scene's screen switcher and a global access point for the UI panels. Awake stores
 * the instance, so Instance is null before Awake runs. Most screen changes call ResetAll first to
 * hide the pause, result, in-game, main-menu and shop panels, then open one panel or hand control
 * to GameManager. Tutorial, revive and shield panels are opened by their own methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    public PanelResult panelResult;
    public PanelPause panelPause;
    public PanelInGame panelInGame;
    public GameObject panelMainMenu;
    public ShopControl panelShop;
    public RateUsManager rateUs;
    public PanelQuestControl panelQuest;
    public GameObject panelTutorial;
    public RivivePanel riviePanel;
    public PanelGetShield panelGetShield;

    public static UIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the static, so the most recently awakened manager wins.
        _instance = this;
    }

    public void ResetAll()
    {
        // ResetAll leaves the tutorial, rate, quest, revive and shield panels untouched.
        panelPause.gameObject.SetActive(false);
        panelResult.gameObject.SetActive(false);
        panelInGame.gameObject.SetActive(false);
        panelMainMenu.SetActive(false);
        panelShop.gameObject.SetActive(false);
    }
    public void Pause()
    {
        // Shows the pause popup and stops the music.
        panelPause.ShowPopup();
        SoundManager.Instance.StopMusic();
    }

    public void Result()
    {
        ResetAll();
        panelResult.Init();
    }

    public void InGame()
    {
        ResetAll();
        panelInGame.Init();
    }

    public void MainMenu()
    {
        ResetAll();
        panelMainMenu.SetActive(true);
        SoundManager.Instance.PlaySfx(SoundType.Click);
    }

    public void Play()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        ResetAll();
        panelMainMenu.SetActive(false);
        // GameManager starts the round once the menus are hidden.
        GameManager.Instance.Play();
    }

    public void Shop()
    {
        ResetAll();
        panelShop.Init();
    }

    public void BackToMainMenu()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // Reloads by scene name instead of switching panels.
        SceneManager.LoadScene("MainMenu");
    }

    public void RateUsCheck()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        rateUs.CheckIfPromptRateDialogue();
    }

    public void Tutorial()
    {
        ResetAll();
        panelTutorial.SetActive(true);
    }

    public void ButtonSkip()
    {
        panelTutorial.SetActive(false);
        MainMenu();
        // After the tutorial is skipped, the game returns to the idle state behind the main menu.
        GameManager.Instance.gameState = GAME_STATE.IDLE;
    }

    public void SetActivePanelRivie()
    {
        riviePanel.Init();
    }

    public void SetActivePanelGetShield()
    {
        panelGetShield.Init();
    }
}
