/*
 * Handles one pickup or armor piece reacting to arrows: an apple, six armor-head variants or a
 * shield. Init pins it in place as a static body under its parent. OnTriggerEnter2D counts arrow
 * hits until numberAttack is reached. Release then detaches it and makes it dynamic so physics
 * drops it, and Update despawns it back to the pool once it falls below the screen. SetOwner must
 * run before an armor or shield piece is hit, because those branches call into the owning
 * character.
 */
using UnityEngine;
using PathologicalGames;

public class Item : MonoBehaviour
{
    public ItemType type;
    public Rigidbody2D rig;
    public int numberAttack;
    public SpriteRenderer spriteRender;
    public Vector3 posInitPlayer;
    public Vector3 posInitEnemy;
    /// <summary>
    /// Hits taken since the last Init, compared against numberAttack.
    /// </summary>
    private int mNumBeHit;
    private bool mCanCollisionArrow;
    CharacterBase mCharacter;

    public void Init(Vector3 position)
    {
        mNumBeHit = 0;
        // Copies the parent's rotation, so Init expects the item to already be parented.
        transform.rotation = transform.parent.rotation;
        transform.position = position;
        // Static keeps it fixed on the character until Release switches it to Dynamic.
        rig.bodyType = RigidbodyType2D.Static;
        mCanCollisionArrow = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == GameConfig.LayerArrow)
        {
            ArrowControl arrow = other.GetComponent<ArrowControl>();

            // An arrow already marked by an earlier armor or shield hit is ignored, so one arrow
            // counts at most once.
            if (arrow.isCollision == true)
            {
                return;
            }

            switch (type)
            {
                case ItemType.Apple:
                    GameManager.Instance.player.AddHealth();
                    arrow.Reset();
                    PoolManager.Pools["PoolText"].Spawn("PlayerRecover").position = transform.position;
                    gameObject.SetActive(false);
                    SoundManager.Instance.PlaySfx(SoundType.Recovery);
                    break;
                case ItemType.ArmorHead1:
                case ItemType.ArmorHead2:
                case ItemType.ArmorHead3:
                case ItemType.ArmorHead4:
                case ItemType.ArmorHead5:
                case ItemType.ArmorHead6:
                    // Explosion arrows skip the hit count and affect the owning character
                    // directly.
                    if (arrow.GetType() == TYPE_ARROW.Explosion)
                    {
                        mCharacter.Explostion();
                        return;
                    }
    
                    mNumBeHit++;

                    // With numberAttack 3, the first two hits only deflect the arrow and the third
                    // releases the piece; 0 or 1 releases on the first hit.
                    if (mNumBeHit >= numberAttack)
                    {
                        Release();
                        // The int overload of Random.Range excludes the upper bound, so the
                        // sideways kick is -2 to 1 with an upward speed of 5.
                        rig.velocity = new Vector3(Random.Range(-2, 2), 5, 0);
                    }

                    // Reverses and damps the arrow, so a velocity of (10, 0) becomes (-1, 0) and
                    // it bounces back weakly.
                    other.GetComponent<Rigidbody2D>().velocity *= -0.1f;
                    arrow.isCollision = true;
                    break;
                case ItemType.Shield:
                    if (arrow.GetType() == TYPE_ARROW.Explosion)
                    {
                        mCharacter.Explostion();
                        return;
                    }

                    mNumBeHit++;
                    if (mNumBeHit >= numberAttack)
                    {
                        // On an enemy the shield falls off and the enemy switches to its run
                        // animation; on the player the shield is simply hidden.
                        if(mCharacter.GetCharType() != CHAR_TYPE.PLAYER)
                        {
                            Release();
                            rig.velocity = new Vector3(Random.Range(-2, 2), 5, 0);
                            mCharacter.PlayAnimation("enemy2_run");
                        }else
                        {
                            gameObject.SetActive(false);
                        }
                    }

                    other.GetComponent<Rigidbody2D>().velocity *= -0.1f;
                    arrow.isCollision = true;
                    break;
            }
        }
    }

    public void Release()
    {
        // Unparenting lets the piece fall on its own instead of following the character.
        transform.SetParent(null);
        rig.bodyType = RigidbodyType2D.Dynamic;
    }
    void Update()
    {
        if (transform.position.y < -GameManager.screenSize.y)
        {
            Reset();
        }
    }
    public void Reset()
    {
        // Puts the item back under the pool's transform before despawning.
        transform.SetParent(PoolManager.Pools["Pool"].transform);
        PoolManager.Pools["Pool"].Despawn(transform);
        gameObject.SetActive(false);
    }

    public void SetOwner(CharacterBase character)
    {
        mCharacter = character;
    }
}
