/*
 * The rate panel. Each CheckIfPromptRateDialogue call is counted in PlayerPrefs, and every third
 * call shows the panel.
 */
using UnityEngine;

public class RateUsManager : MonoBehaviour
{
    const string KEY_RATE_PROMPT = "RatePromptCount";

    public void CheckIfPromptRateDialogue()
    {
        int count = PlayerPrefs.GetInt(KEY_RATE_PROMPT) + 1;
        PlayerPrefs.SetInt(KEY_RATE_PROMPT, count);
        if (count % 3 == 0)
        {
            gameObject.SetActive(true);
        }
    }
}
