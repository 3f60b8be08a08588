/*
 * Shows a pooled floating damage number that fades from opaque white toward transparent over
 * several frames. Once it is half transparent, it deactivates itself and returns to the "PoolText"
 * pool.
 */
using UnityEngine;

public class TextDamage : MonoBehaviour
{
    public TextMesh textMesh;
    
    private Color mColorText;
    private Color mColorFadeOut;
    private float mAlpha;
    private bool mIsFadeOut;

    private void Start()
    {
        // A sorting order of 10 draws the text above sprites with a lower order.
        gameObject.GetComponent<Renderer>().sortingOrder = 10;
    }

    /// <summary>
    /// Resets the colour and fade state on every spawn. Pooled instances are reused, and without
    /// this a reused number would start faded.
    /// </summary>
    public void Init(Vector3 position, string damage)
    {
        mIsFadeOut = true;
        mColorFadeOut = Color.white;
        mColorFadeOut.a = 0;
        textMesh.color = Color.white;
        mColorText = textMesh.color;
        transform.position = position;
        textMesh.text = damage;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if(!mIsFadeOut) return;
        FadeOut();
        // The text starts at alpha 1 and each frame keeps 98.5% of the remaining alpha. The
        // threshold of 0.5 is therefore reached after about 46 frames, so the duration depends on
        // the frame rate.
        if (mColorText.a <= 0.5f)
        {
            mIsFadeOut = false;
            gameObject.SetActive(false);
            PathologicalGames.PoolManager.Pools["PoolText"].Despawn(transform);
        }
    }

    private void FadeOut()
    {
        mColorText = Color.Lerp(mColorText, mColorFadeOut, 0.015f);
        textMesh.color = mColorText;
    }
}
