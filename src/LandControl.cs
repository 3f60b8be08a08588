/*
 * Runs a pooled ground segment that scrolls left while the game is playing. HideLand starts a
 * timer, and after more than one second the segment deactivates and despawns, whatever the game
 * state.
 */
using UnityEngine;
using PathologicalGames;

public class LandControl : MonoBehaviour
{
    public float speed;
    public SpriteRenderer spriteRender;
    /// <summary>
    /// Accumulates only while hiding and returns to 0 at despawn.
    /// </summary>
    private float mTime;
    private bool mIsHide;
    private bool mIsMove;

    public void HideLand()
    {
        mIsHide = true;
    }

    public void Init(Vector3 position, bool activeSprite)
    {
        mIsHide = false;

        transform.position = position;
        gameObject.SetActive(true);
        // With activeSprite false the segment is active but invisible.
        spriteRender.enabled = activeSprite;
    }

    public void Move()
    {
        mIsMove = true;
    }

    void Start()
    {
        spriteRender = gameObject.GetComponent<SpriteRenderer>();
    }

    public void StopMove()
    {
        mIsMove = false;
    }

    void Update()
    {
        if (mIsHide)
        {
            // This timer runs before the state check, so a hidden segment still despawns when the
            // game is paused or over.
            mTime += Time.deltaTime;
            if (mTime > 1)
            {
                mTime = 0;
                mIsHide = false;

                gameObject.SetActive(false);
                PoolManager.Pools["Pool"].Despawn(transform);
            }
        }

        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }

        if (mIsMove)
        {
            // Moves speed units per second along its local left, only after Move and until
            // StopMove.
            transform.Translate(Vector3.left * Time.deltaTime * speed);
        }
    }
}
