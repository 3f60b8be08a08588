/*
 * The rate panel. Each CheckIfPromptRateDialogue call is counted in PlayerPrefs, and every third
 * call shows the panel. Its two buttons hide it again; BtnRate first opens the store page.
 */
using UnityEngine;

public class RateUsManager : MonoBehaviour
{
    const string KEY_RATE_PROMPT = "RatePromptCount";
    const string ANDROIDURL = "market://details?id=";

    public void CheckIfPromptRateDialogue()
    {
        int count = PlayerPrefs.GetInt(KEY_RATE_PROMPT) + 1;
        PlayerPrefs.SetInt(KEY_RATE_PROMPT, count);
        if (count % 3 == 0)
        {
            gameObject.SetActive(true);
        }
    }
    public void BtnRate()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        Application.OpenURL(ANDROIDURL + GameConfig.PRODUCT_ID_ANDROID);
        gameObject.SetActive(false);
    }
    public void BtnLater()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        gameObject.SetActive(false);
    }
}
