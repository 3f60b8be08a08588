/*
 * Counts time since Init and, once the configured lifetime has passed, ends the object. It
 * despawns the object to the "Pool" pool when flagged as pooled, then either runs the caller's
 * callback or deactivates the object.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour
{
    public float time;
    public bool isChildPool;
    public delegate void FadeInCallBack();
    private FadeInCallBack callBack;
    private float mTime;

    private void Update()
    {
        mTime += Time.deltaTime;
        if (mTime >= time)
        {
            // The timer is reset before the object is ended so that a reused instance starts from
            // zero.
            mTime = 0;
            if (isChildPool)
            {
                PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
            }
            // When a callback is supplied, it replaces deactivation, and the callback decides what
            // happens to the object.
            if (callBack != null)
            {
                callBack.Invoke();
            }
            else
            {
                gameObject.SetActive(false);    
            }
            
        }
    }

    /// <summary>
    /// This must be called on every reuse. It clears the elapsed time and replaces any callback
    /// left from the previous use.
    /// </summary>
    public void Init(FadeInCallBack callBack = null)
    {
        mTime = 0;
        this.callBack = callBack;
        gameObject.SetActive(true);
    }
}
