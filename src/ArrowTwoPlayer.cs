/*
 * Controls an arrow in the two-player mode. Init resets the pooled arrow and turns on the visual
 * effect for its type, then flight turns the sprite to match its velocity. When the arrow hits
 * something, SetCollider pins it to the hit object and freezes its physics. An arrow stuck in a
 * trap despawns after 5 seconds, and one that falls below the screen is reset.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ArrowTwoPlayer : ArrowControl
{
    /// <summary>
    /// This is set only when the arrow hits a trap, and it starts the 5-second despawn timer.
    /// </summary>
    private bool mIsCollider;
    private float mTime;
    public override void Init(GameObject _bow, CHAR_TYPE charType, TYPE_ARROW type)
    {
        mIsCollider = false;
        mTime = 0;
        effectFire.SetActive(false);
        particlePosion.SetActive(false);
        trail.sortingOrder = 10;
        trail.enabled = false;
        trail.Clear();
        mType = type;
        switch (type)
        {
            case TYPE_ARROW.Default: break;
            case TYPE_ARROW.Explosion: break;
            case TYPE_ARROW.Fire:
                effectFire.SetActive(true);
                break;
            case TYPE_ARROW.Freeze: break;
            case TYPE_ARROW.Posion:
                particlePosion.SetActive(true);
                break;
        }

        // The in-flight sprite is index 1. SetCollider switches to index 0 once the arrow has
        // stuck.
        spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[1];
        mIsRotation = true;
        bow = _bow;
        rig.simulated = true;
        mCharType = charType;
    }
    
    private void Update()
    {
        if (mIsCollider)
        {
            mTime += Time.deltaTime;
            // The activeSelf check stops a second despawn in later frames, because the timer is
            // never reset after despawning.
            if (mTime > 5 && gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
            }
        }
         
        // The left side keeps the existing y angle, so an arrow that is mirrored by a y rotation
        // stays mirrored. The right side forces y to 0.
        if (mCharType == CHAR_TYPE.PLAYER)
        {
            if (rig.velocity != Vector2.zero && mIsRotation)
            {
                var vec2 = rig.velocity;
                // Atan2 gives the angle of flight. For example, a velocity of (1, 1) gives 45
                // degrees, so the arrow points along its path.
                var rot = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg;
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, rot);
            }
        }
        else
        {
            if (rig.velocity != Vector2.zero && mIsRotation)
            {
                var vec2 = rig.velocity;
                var rot = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg;
                transform.eulerAngles = new Vector3(0, 0, rot);
            }
        }
        
        // Falling below the negated half-height held in screenSize counts as leaving the screen,
        // and the inherited Reset handles the arrow from there.
        if (transform.position.y < -TwoPlayerManager.screenSize.y)
        {
            Reset();
        }
    }
    
    /// <summary>
    /// The parameter hides the component's transform property, which is why base.transform is used
    /// to reach the arrow's own transform.
    /// </summary>
    public override void SetCollider(Transform transform, bool isCollisionTrap = false)
    {
        trail.enabled = false;
        particleBlood.SetActive(true);
        mIsRotation = false;
        // Turning off simulation freezes the arrow, and making it a child of the hit object then
        // carries it along with that object.
        rig.simulated = false;
        base.transform.SetParent(transform);
        spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[0];
        mIsCollider = isCollisionTrap;
    }

    public void RandomItem()
    {
        bow.GetComponent<BowTwoPlayer>().character.RandomItem();
    }
    
}
