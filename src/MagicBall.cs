/*
 * Drives a projectile aimed at the player. Init builds a quadratic Bezier path from the spawn
 * point to the player's current position. Each Update steps along that path with FollowPath, and
 * the ball is hidden once the game is lost. On touching a character body it calls that character's
 * Explostion and shows its explosion effect. On touching an arrow it spawns a pooled explosion and
 * hides both objects. SimulateProjectile is a separate coroutine that flies a ballistic arc from
 * mOrgPos toward mTargetPos instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class MagicBall : MonoBehaviour
{
    public Vector3 velocity;
    public float mGravity = 10f;
    private float mFiringAngle = 45.0f;
    private float mSpeed = 5;
    private float mAngle;
    private Vector3 mOrgPos;
    private Vector3 mTargetPos;
    private Vector3 mVelocity;
    public GameObject particleExplosion;
    private int mIndexCur;
    private bool mIsMove;
    private List<Vector3> lstPoint;
    public void Init(Vector3 position)
    {
        transform.position = position;
        mOrgPos = position;
        // mOrgPos keeps the launch x at the player's height, and mTargetPos lies 4 units right of
        // the player. Only SimulateProjectile reads them.
        mOrgPos.y = GameManager.Instance.player.transform.position.y;
        mTargetPos = GameManager.Instance.player.transform.position + new Vector3(4, 0, 0);
        // The path is fixed to where the player stands now; later player movement does not bend
        // it.
        lstPoint = GetBezier(transform.position, GameManager.Instance.player.transform.position);
        mIsMove = true;
        mIndexCur = 0;
    }

    IEnumerator SimulateProjectile()
    {
        yield return new WaitForSeconds(0);
        float target_Distance = Vector3.Distance(mOrgPos, mTargetPos);
        // From the range formula R = v²·sin(2θ)/g, this value is v². For example, a distance of
        // 10, θ = 45 and g = 10 give 100, so the speed is 10 and Vx = Vy ≈ 7.07.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * mFiringAngle * Mathf.Deg2Rad) / mGravity);

        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(mFiringAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(mFiringAngle * Mathf.Deg2Rad);

        float flightDuration = target_Distance / Vx;

        mVelocity.x = Vx;
        mVelocity.y = Vy;
        mVelocity.z = 0;
        float elapse_time = 0;

        while (transform.position.y > -GameManager.screenSize.y)
        {
            // Moves left, with vertical speed falling by gravity times elapsed time, until the
            // ball drops below the screen and is hidden.
            transform.Translate(-Vx * Time.deltaTime, (Vy - (mGravity * elapse_time)) * Time.deltaTime, 0);
            mVelocity.y += (Vy - (mGravity * elapse_time)) * Time.deltaTime;
            mVelocity.x -= Vx * Time.deltaTime;
            elapse_time += Time.deltaTime;

            yield return null;
        }
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GameConfig.LayerBody)
        {
            // Only body colliders that carry a CharacterCollider make the ball explode.
            if (other.GetComponent<CharacterCollider>() != null)
            {
                other.GetComponent<CharacterCollider>().character.Explostion();
                particleExplosion.SetActive(true);
                gameObject.SetActive(false);
                SoundManager.Instance.PlaySfx(SoundType.Explosion);
            }
        }

        if (other.tag == "arrow")
        {
            PoolManager.Pools["Pool"].Spawn("ExplosionMagicBall").position = transform.position;
            gameObject.SetActive(false);
            SoundManager.Instance.PlaySfx(SoundType.Explosion);
            other.gameObject.SetActive(false);
        }
    }

    private List<Vector3> GetBezier(Vector3 fromPos, Vector3 toPos)
    {
        Vector3 ctrlPos = Vector3.zero;
        // The control point's x is 20–60% of the way from start to target, because Random.Range(2,
        // 7) yields 2–6. Its y is 1, 2 or 3 times the higher of the two endpoint heights.
        ctrlPos.x = Random.Range(2, 7) * 0.1f * (toPos.x - fromPos.x) + fromPos.x;
        ctrlPos.y = Random.Range(1, 4) * (toPos.y > fromPos.y ? toPos.y : fromPos.y);

        List<Vector3> lstPos = new List<Vector3>();
        // Samples the curve in 0.1 steps below 1, then appends toPos so the path always ends
        // exactly on the target.
        for (float k = 0.0f; k < 1.0f; k = k + 0.1f)
        {
            // Quadratic Bezier built from nested lerps; at k = 0.5 it gives 0.25·from + 0.5·ctrl +
            // 0.25·to.
            Vector3 point = (1 - k) * ((1 - k) * fromPos + k * ctrlPos) + k * ((1 - k) * ctrlPos + k * toPos);
            lstPos.Add(point);
        }
        lstPos.Add(toPos);
        return lstPos;
    }

    void FollowPath()
    {
        if (!mIsMove)
        {
            return;
        }

        // Covers a fraction mSpeed·deltaTime of the remaining gap each frame, about 0.083 at 60
        // fps, so the ball eases toward each point. It advances to the next point within 0.5
        // units.
        transform.position = Vector3.Lerp(transform.position, lstPoint[mIndexCur], mSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, lstPoint[mIndexCur]) <= 0.5f)
        {
            if (mIndexCur < lstPoint.Count - 1)
            {
                mIndexCur = mIndexCur + 1;
            }
            else
            {
                // Once at the last point the ball stops and stays there until something else hides
                // it.
                mIsMove = false;
            }
        }
    }

    void Update()
    {
        if(GameManager.Instance.gameState == GAME_STATE.LOSE)
        {
            gameObject.SetActive(false);
            return;
        }
        FollowPath();
    }
}
