/*
 * Slides a UI element between posSource and posDes, optionally fading an image's color at the same
 * time. FadeIn snaps the element to the source and moves it to the destination; FadeOut does the
 * reverse. Each call clears the other direction's flag, so only one motion runs. The callback runs
 * immediately, not when the motion ends. With isDeActive set, the object deactivates itself once
 * close enough.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObjectMove : MonoBehaviour
{
    public Transform posDes;
    public Transform posSource;
    public float timeFadeIn;
    public float timeFadeOut;
    public Image img;
    public Color colorSource;
    public Color colorDes;
    public bool useAlpha;
    private bool mIsFadeIn;
    private bool mIsFadeOut;
    private bool mIsStop;
    private float speedFadeIn;
    private float speedFadeOut;
    private bool mIsDeActive;

    public delegate void FadeInCallBack();
    /// <summary>
    /// Compares only alpha, counting values within 0.1 of each other as equal.
    /// </summary>
    public bool EqualColor(Color color1, Color color2)
    {
        if (Mathf.Abs(color2.a - color1.a) < 0.1f)
        {
            return true;
        }
        return false;
    }
    
    public void FadeIn(bool isDeActive = false, FadeInCallBack callBack = null)
    {
        transform.position = posSource.transform.position;
        float distance = Vector3.Distance(transform.position, posDes.transform.position);
        
        if(timeFadeIn != 0)
        {
            // Bakes the current frame time into the speed, which Update multiplies again by
            // 100·deltaTime. For a distance of 200, a time of 0.5 and a frame time of 0.016, the
            // speed is 6.4, about 10 units per frame at that rate.
            speedFadeIn = Time.deltaTime * distance / timeFadeIn;
        }else
        {
            // A zero timeFadeIn uses a fixed speed of 5.
            speedFadeIn = 5f;
        }
        if(useAlpha)
        {
            img.color = colorSource;
        }
        mIsFadeIn = true;
        mIsFadeOut = false;
        mIsDeActive = isDeActive;

        if(callBack != null)
        {
            // Invoked right away, before any movement has happened.
            callBack();
        }
    }

    public void FadeOut(bool isDeActive = false, FadeInCallBack callBack = null)
    {
        if(useAlpha)
        {
            img.color = colorDes;
        }
        mIsFadeOut = true;
        mIsFadeIn = false;
        mIsDeActive = isDeActive;

        transform.position = posDes.transform.position;
        float distance = Vector3.Distance(transform.position, posSource.transform.position);
        // Unlike FadeIn, this has no guard for a zero duration.
        speedFadeOut =  Time.deltaTime * distance / timeFadeOut;
        if(callBack != null)
        {
            callBack();
        }
    }

    void Update()
    {
        if(mIsFadeOut)
        {
            transform.position = Vector3.MoveTowards(transform.position,posSource.transform.position, speedFadeOut * 100 * Time.deltaTime);
            if(useAlpha)
            {
                // Moves the color 8% toward colorSource each frame, slower than the 30% used for
                // fading in.
                img.color = Color.Lerp(img.color,colorSource, 0.08f);
                if(mIsDeActive && EqualColor(img.color, colorSource))
                {
                    this.gameObject.SetActive(false);
                }
            }else
            {
                if(mIsDeActive)
                {
                    // Without alpha, the object deactivates when it comes within 1 unit of its end
                    // point.
                    if((transform.position - posSource.transform.position).magnitude < 1f)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
        if(mIsFadeIn)
        {
            // Keeps running after arrival; MoveTowards just holds the element at posDes.
            transform.position = Vector3.MoveTowards(transform.position,posDes.transform.position, speedFadeIn *100 * Time.deltaTime);
            if(useAlpha)
            {
                img.color = Color.Lerp(img.color,colorDes, 0.3f);
                if(mIsDeActive && EqualColor(img.color, colorDes))
                {
                    this.gameObject.SetActive(false);
                }
            }else
            {
                if(mIsDeActive)
                {
                    if((transform.position - posDes.transform.position).magnitude < 1f)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
