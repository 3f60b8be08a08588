/*
 * Shows both players' scores and health in the match display. Init resets both texts to "0" and
 * both health sliders to 2. The setters use player 1's widgets for playerNum 1 and player 2's for
 * any other number.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameTwoPlayer : MonoBehaviour
{
    public Text txtScorePlayer1;
    public Text txtScorePlayer2;

    public Slider sliderPlayer1;
    public Slider sliderPlayer2;

    private string strScoreDefault = "0";
    public void Init()
    {
        txtScorePlayer1.text = strScoreDefault;
        txtScorePlayer2.text = strScoreDefault;
        sliderPlayer1.value = 2;
        sliderPlayer2.value = 2;
        gameObject.SetActive(true);
    }

    public void SetScore(int score, int playerNum)
    {
        if (playerNum == 1)
        {
            txtScorePlayer1.text = score + string.Empty;
        }
        else
        {
            txtScorePlayer2.text = score + string.Empty;
        }
    }

    public void SetHealth(int health, int playerNum)
    {
        if (playerNum == 1) {
            sliderPlayer1.value = health;
        }
        else
        {
            sliderPlayer2.value = health;
        }
    }

    /// <summary>
    /// Hides the panel; Init shows it again.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
