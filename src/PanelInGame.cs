/*
 * Runs the HUD during a round. It shows coins and score, and Pause sets the PAUSE state before
 * asking UIManager for the pause screen. Init resets the score to 0, shows the coins earned this
 * round, and loads the two saved arrow slots into buttons 1 and 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelInGame : MonoBehaviour
{
    public Text txtCoin;
    public Text txtScore;
    public ArrowSelect[] arrArrowButton;
    public void Pause()
    {
        GameManager.Instance.gameState = GAME_STATE.PAUSE;
        UIManager.Instance.Pause();
        SoundManager.Instance.PlaySfx(SoundType.Click);
    }
    public void SetCoin(int coin)
    {
        txtCoin.text = string.Empty + coin;
            
            
    }
    public void SetScore(int score)
    {
        txtScore.text = "" + score;
    }
    public void Init()
    {
        txtCoin.text = "" + GameManager.Instance.coinInRound;
        txtScore.text = "0";
        // The saved ints are cast straight to TYPE_ARROW. An unset key reads as 0, the arrow whose
        // enum value is 0.
        arrArrowButton[1].Init((TYPE_ARROW)PlayerPrefs.GetInt("Arrow1"));
        arrArrowButton[2].Init((TYPE_ARROW)PlayerPrefs.GetInt("Arrow2"));
        gameObject.SetActive(true);
    }
}
