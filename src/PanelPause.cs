/*
 * Runs the pause popup. ShowPopup starts the fade-in on the panel and on each direct child with a
 * UIObjectMove, then turns the object on; FadeOut reverses that. RePlay calls MainMenuState and
 * then Play, the same pair PanelResult.Play uses, before fading out. ReSume sets PLAYING again and
 * resumes the music. Back only turns the object off, with no fade and no change of state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelPause : MonoBehaviour
{
    public void ShowPopup()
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
        gameObject.SetActive(true);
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
    }
    public void RePlay()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        // MainMenuState runs before Play so the new round starts from the menu state.
        GameManager.Instance.MainMenuState();
        GameManager.Instance.Play();
        FadeOut();
    }
    public void ReSume()
    {
        // The state is set before the fade and the music, so the game is PLAYING while the popup
        // is still fading out.
        GameManager.Instance.gameState = GAME_STATE.PLAYING;
        FadeOut();
        SoundManager.Instance.PlaySfx(SoundType.Click);
        SoundManager.Instance.ResumeMusic();
    }
    public void Back()
    {
        SoundManager.Instance.PlaySfx(SoundType.Click);
        gameObject.SetActive(false);
    }
}
