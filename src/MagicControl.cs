/*
 * A pooled enemy that stands on a spawned land platform at a position slot, plays an attack
 * animation after a random delay, and may dodge an arrow by showing a short shield and teleporting
 * to another slot. Init places it and resets its flags. Update advances the teleport, shield and
 * attack timers and the status effects held in state and subState. Dead frees the wand to fall,
 * awards score and hands the slot back, and Reset puts the wand back and deactivates the object.
 * Slots move between GameManager's free list arrayPositionMagic and its in-use list
 * arrPosMagicUse.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class MagicControl : CharacterBase
{
    #region PUBLIC_MEMBER
    /// <summary>
    /// Bounds of the random wait between attack animations, rolled once per Init.
    /// </summary>
    public float timeDelayMax;
    public float timeDelayMin;

    public Animator animator;
    public GameObject magicWand;
    public GameObject finger;
    public Item shield;
    #endregion

    #region PRIVATE_MEMBER
    /// <summary>
    /// Seconds since the last attack animation, compared against mTimeDelay.
    /// </summary>
    float mTime;
    float mTimeDelay;
    float mTimeShield;
    MagicBall mMagicBall;
    /// <summary>
    /// Slot object this enemy occupies; swapped in TelePort and returned to GameManager in Dead.
    /// </summary>
    GameObject mPosition;
    /// <summary>
    /// Wand's local pose under the finger, captured in Awake so Reset can restore it after Dead
    /// detaches the wand.
    /// </summary>
    Vector3 mPosMagicWand;
    Quaternion mRotMagicWand;
    bool mIsAnimFreeze;
    bool mIsTeleport;
    bool mIsHaveShield;
    bool mIsCanTeleport;
    float mTimeTeleport;
    /// <summary>
    /// Teleports since the last SetTeleport; Init does not clear it, so the count carries across
    /// teleports and arrows stop triggering at 3.
    /// </summary>
    int mNumberTeleport;
    #endregion
    #region PUBLIC_METHOD
    public void Init(GameObject position)
    {
        this.mIsHaveShield = false;
        this.mIsTeleport = false;
        shield.gameObject.SetActive(false);
        this.mIsAnimFreeze = false;
        this.effectFire.SetActive(false);
        this.effectPosion.SetActive(false);
        this.effectExplosion.SetActive(false);
        GetOrgData();
        animator = gameObject.GetComponent<Animator>();
        this.mNumBeHit = 0;
        // Reset deactivates the object and clears arrows, so the SetActive(true) at the end of
        // Init is what shows the enemy again.
        Reset();
        this.mPosition = position;
        // Static bodies hold the enemy and wand in place until Dead makes them dynamic.
        this.rig.bodyType = RigidbodyType2D.Static;
        this.magicWand.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        this.state = CHAR_STATE.IDLE;
        this.subState = CHAR_STATE.IDLE;

        this.transform.position = position.transform.position;
        this.mTimeDelay = Random.Range(this.timeDelayMin, this.timeDelayMax);
        SetdefaultSkin();
        this.land = PoolManager.Pools["Pool"].Spawn("Land").gameObject.GetComponent<LandControl>();
        // The platform sits 0.7 units below the enemy.
        this.land.Init(new Vector3(this.transform.position.x, this.transform.position.y - 0.7f, 0), true);
        this.health.SetCurrentPercent(1);
        health.gameObject.SetActive(true);
        this.gameObject.GetComponent<Collider2D>().enabled = true;
        gameObject.SetActive(true);
       
    }
    private void Update()
    {
        // Runs before the game-state check, so a body that fell after death is returned to the
        // pool even when play is paused.
        if (transform.position.y<-GameManager.screenSize.y)
        {
            Reset();
            PoolManager.Pools["Pool"].Despawn(this.transform);
        }
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING|| this.state==CHAR_STATE.DEAD)
            return;
        // Teleport fires 0.2 s after an arrow hit, while the shield shows and the collider is off.
        if (mIsTeleport == true)
        {
            mTimeTeleport += Time.deltaTime;
            if (mTimeTeleport >= 0.2f)
            {
                TelePort();
            }
        }
        if (mIsHaveShield==true)
        {
            mTimeShield += Time.deltaTime;
            if (mTimeShield>=0.5f)
            {
                shield.gameObject.SetActive(false);
                mTimeShield = 0;
            }
        }
        this.mTime += Time.deltaTime;
        // The attack animation replays each time mTimeDelay elapses; the delay stays fixed until
        // the next Init.
        if (mTime>mTimeDelay)
        {
            animator = gameObject.GetComponent<Animator>();
            animator.enabled = true;
            this.animator.Play("enemy3_attack");
            mTime = 0;
        }
        switch (this.state)
        {
            // On the main state, fire and poison kill when mTimeEffect runs out; freeze plays its
            // animation once, then returns to idle.
            case CHAR_STATE.FIRE:
                this.mTimeEffect -= Time.deltaTime;
                if (this.mTimeEffect < 0&&this.state!=CHAR_STATE.DEAD)
                {
                    this.effectFire.SetActive(true);
                    this.mTimeEffect = 0f;
                    this.Dead();
                }
                break;
            case CHAR_STATE.FREEZE:
                if (this.mIsAnimFreeze == false)
                {
                    this.animator.Play("enemy2_freeze");
                    this.mIsAnimFreeze = true;
                }
                this.mTimeEffect -= Time.deltaTime;
                if (this.mTimeEffect < 0)
                {
                    this.state = CHAR_STATE.IDLE;
                    this.mIsAnimFreeze = false;
                    this.animator.Play("enemy3_idle");
                }
                break;
            case CHAR_STATE.POSION:
                this.mTimeEffect -= Time.deltaTime;
                if (this.mTimeEffect < 0 && this.state != CHAR_STATE.DEAD)
                {
                    this.effectPosion.SetActive(true);
                    this.mTimeEffect = 0;
                    this.Dead();
                }
                break;
            default:
                break;
        }
        // subState runs its own timer, mTimeSubEffect, alongside state: fire and poison kill here
        // too, while freeze ends by restoring the default skin.
        switch (this.subState)
        {
            case CHAR_STATE.FIRE:
                this.mTimeSubEffect -= Time.deltaTime;
                if (this.mTimeSubEffect < 0 && this.state != CHAR_STATE.DEAD)
                {
                    this.effectFire.SetActive(true);
                    this.mTimeEffect = 0;
                    this.Dead();
                }
                break;
            case CHAR_STATE.FREEZE:
                this.mTimeSubEffect -= Time.deltaTime;
                if (this.mTimeSubEffect < 0)
                {
                    this.subState = CHAR_STATE.IDLE;
                    this.SetdefaultSkin();
                }
                break;
            case CHAR_STATE.POSION:
                this.mTimeSubEffect -= Time.deltaTime;
                if (this.mTimeSubEffect < 0 && this.state != CHAR_STATE.DEAD)
                {
                    this.effectPosion.SetActive(true);
                    this.mTimeEffect = 0;
                    this.Dead();
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Captures the wand pose before anything can reparent it.
    /// </summary>
    private void Awake()
    {
        GetOrgData();
        this.mRotMagicWand = this.magicWand.transform.localRotation;
        this.mPosMagicWand = this.magicWand.transform.localPosition;
    }
    /// <summary>
    /// The physics and visual teardown runs before the DEAD check, so a repeated call redoes it,
    /// but score, coin and slot release happen only once.
    /// </summary>
    public override void Dead()
    {

        base.Dead();
        this.rig.bodyType = RigidbodyType2D.Dynamic;
        this.land.HideLand();
        this.magicWand.transform.SetParent(null);
        this.magicWand.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        SoundManager.Instance.PlaySfx(SoundType.dead);
        gameObject.GetComponent<Animator>().enabled = false;
        shield.gameObject.SetActive(false);
        if (state==CHAR_STATE.DEAD)
        {
            return;
        }
        GameManager.Instance.KillMagic();
        GameManager.Instance.AddScore(1);
        GameManager.Instance.AddCoin(1);
        Vector3 posText = transform.position;
        posText.y += 1f;
        // A head hit adds one more score and coin on top of the base one, totalling 2 of each,
        // matching the "+2" text.
        if (typeCollision==TYPE_COLLISION.HEAD)
        {
            GameManager.Instance.AddScore(1);
            GameManager.Instance.AddCoin(1);
            TextDamage text = PoolManager.Pools["PoolText"].Spawn("TextCoin").GetComponent<TextDamage>();
            text.Init(posText,"Headshot +2");

        }
        else
        {
            TextDamage text = PoolManager.Pools["PoolText"].Spawn("TextCoin").GetComponent<TextDamage>();
            text.Init(posText,"+1");
        }
        GameManager.Instance.lstEnemy.Remove(this);
        typeCollision = TYPE_COLLISION.NULL;
        this.state = CHAR_STATE.DEAD;
        // Hands the slot back so GameManager can place another enemy there.
        GameManager.Instance.RestoreMagicPos(mPosition);
    }
    /// <summary>
    /// Reattaches the wand to the finger with its saved pose, resets arrows still active in
    /// lstArrow, empties the list and hides the object.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        magicWand.transform.SetParent(finger.transform);
        magicWand.transform.localRotation = mRotMagicWand;
        magicWand.transform.localPosition = mPosMagicWand;
        for (int i = 0; i < this.lstArrow.Count; i++)
        {
            if (this.lstArrow[i].gameObject.activeSelf)
            {
                this.lstArrow[i].Reset();
            }
        }
        lstArrow.Clear();
        gameObject.SetActive(false);

    }
    public void ResetAnim()
    {
        gameObject.GetComponent<Animator>().enabled = false;
    }
    public void ShootMagicBall()
    {
        if (this.state==CHAR_STATE.DEAD)
        {
            return;
        }
        this.mMagicBall = PoolManager.Pools["Pool"].Spawn("MagicBall").GetComponent<MagicBall>();
        // The ball spawns offset (-0.5, 1, 0) from the wand.
        this.mMagicBall.Init(this.magicWand.transform.position + new Vector3(-0.5f,1f,0f));
    }
    public void TelePort()
    {
        gameObject.SetActive(false);
        mNumberTeleport++;
        // The index is rolled before the current slot is appended, so with 3 free slots it is 0 to
        // 2 and never picks the old slot at index 3. With no free slots it is 0, which is the slot
        // just released, so the enemy stays put.
        int posIndex = Random.Range(0, GameManager.Instance.arrayPositionMagic.Count);
        GameManager.Instance.arrPosMagicUse.Remove(this.mPosition);
        GameManager.Instance.arrayPositionMagic.Add(this.mPosition);
        mPosition = GameManager.Instance.arrayPositionMagic[posIndex];
        GameManager.Instance.arrayPositionMagic.Remove(this.mPosition);
        GameManager.Instance.arrPosMagicUse.Add(mPosition);
        this.land.HideLand();
        // Init hides the shield and re-enables the collider, so the shield is shown again after
        // it.
        Init(mPosition);
        this.shield.SetOwner(this);
        shield.Init(transform.position);
        this.shield.gameObject.SetActive(true);
        this.mIsHaveShield = true;
        this.mTimeShield = 0f;
        this.mIsTeleport = false;      
    }
    public void SetTeleport()
    {
        if (Random.Range(0,10)<3)
        {
            
            this.mIsCanTeleport = true;
        }
        else
        {
            this.mIsCanTeleport = false;
        }
        
        mNumberTeleport = 0;
        this.mIsTeleport = false;
        this.mIsHaveShield = false;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer==GameConfig.LayerArrow)
        {
            // Without teleport rights, or after 3 teleports, the arrow is ignored here.
            if (this.mNumberTeleport>=3 || this.mIsCanTeleport==false)
            {
                return;
            }
            this.shield.SetOwner(this);
            this.shield.Init(this.transform.position);
            this.shield.gameObject.SetActive(true);
            this.mIsHaveShield = true;
            this.mTimeShield = 0f;
            this.mIsTeleport = true;
            this.mTimeTeleport = 0f;
            // Disabling the collider stops more arrows re-triggering before the teleport; Init
            // turns it back on.
            this.gameObject.GetComponent<Collider2D>().enabled = false;
        }
    }

    #endregion
}
