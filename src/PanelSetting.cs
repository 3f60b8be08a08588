/*
 * Runs the settings popup for sound effects and music. Init shows an interstitial through
 * AdmobController and sets both toggle icons from the saved "Sound" and "Music" flags. It then
 * turns on the panel and its back button and fades them in. Each toggle switches its PlayerPrefs
 * flag between 0 and 1, swaps the icon and sets the matching SoundManager volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Plugin;
public class PanelSetting : MonoBehaviour
{
    public GameObject btnBack;
    public Image btnSound;
    public Image btnMusic;
    /// <summary>
    /// Index 0 is the icon for off and index 1 the icon for on. The icon is picked by whether the
    /// saved flag is above 0.
    /// </summary>
    public Sprite[] arrSpriteBtnSound;
    public Sprite[] arrSpriteBtnMusic;
    int mNumberShow;
    public void Init()
    {
        AdmobController.instance.showInterstitial();
        // An unset flag reads as 0, so both toggles show off until a value is saved.
        if (PlayerPrefs.GetInt("Sound") > 0)
        {
            btnSound.sprite = arrSpriteBtnSound[1];
        }
        else btnSound.sprite = arrSpriteBtnSound[0];
        if (PlayerPrefs.GetInt("Music") > 0)
        {
            btnMusic.sprite = arrSpriteBtnMusic[1];
        }
        else btnMusic.sprite = arrSpriteBtnMusic[0];
        gameObject.SetActive(true);
        btnBack.SetActive(true);
        // FadeIn plays the click itself, so opening the panel makes a click sound here.
        FadeIn();
        FBAnalytics.Instance.OnClickButton("BntSetting");
    }
    public void FadeIn()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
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
    public void FadeOut()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        gameObject.GetComponent<UIObjectMove>().FadeOut(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            UIObjectMove ui = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (ui != null)
            {
                ui.FadeOut();
            }
        }
        // The back button is hidden at once, while the rest of the panel is still fading out.
        btnBack.SetActive(false);
    }
    public void BtnSoundClick()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (PlayerPrefs.GetInt("Sound") > 0)
        {
            PlayerPrefs.SetInt("Sound", 0);
            btnSound.sprite = arrSpriteBtnSound[0];
            // When turned on, sound effects go to 0.5, while music in BtnMusicClick goes to 1.
            SoundManager.Instance.SetVolum(0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
            btnSound.sprite = arrSpriteBtnSound[1];
            SoundManager.Instance.SetVolum(0.5f);
        }
    }
    public void BtnMusicClick()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        if (PlayerPrefs.GetInt("Music") > 0)
        {
            PlayerPrefs.SetInt("Music", 0);
            btnMusic.sprite = arrSpriteBtnMusic[0];
            SoundManager.Instance.SetMusicVolum(0);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
            btnMusic.sprite = arrSpriteBtnMusic[1];
            // Music goes back to full volume, not to the level it had before it was turned off.
            SoundManager.Instance.SetMusicVolum(1);
        }
    }
}
