/*
 * Drives one archer character, player or enemy, through setup, aiming, status effects, death and
 * recycling. Init prepares the pose, skin, armor, spawns a land platform and the bow; the aiming
 * calls then move the arms and head each frame. Update counts down the fire, freeze and poison
 * timers held in state and subState and calls Dead when a lethal one runs out. Dead turns the rig
 * into a ragdoll, pays out score and coins for enemies, and Update later despawns or hides the
 * body once it drops below the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : CharacterBase
{
    public GameObject rightArmyNeo;
    public GameObject rightHandNeo;
    public GameObject effectRecovery;
    public GameObject positionArmor;
    public BowControl bowControl;
    /// <summary>
    /// Local position the bow is put back to whenever Reset re-attaches it to the left arm.
    /// </summary>
    public Vector3 bowPosOrg;
    public Vector3 posLegBotLeft;
    public Vector3 posLegBotRight;
    public Vector3 posRightHand;
    public Item shield;
    /// <summary>
    /// Items currently worn or spawned for this character; Dead releases them and
    /// ResetListArrowItem empties the list.
    /// </summary>
    public List<Item> lstItem;
    /// <summary>
    /// Rate for the Lerp/Slerp aiming; at 60 fps it gives t = 20 / 60 ≈ 0.33 per frame, and any
    /// frame of 0.05 s or longer clamps t to 1 and snaps to the target.
    /// </summary>
    private float mSpeed = 20f;
    /// <summary>
    /// Seconds spent in the DEAD state, used to delay the fall force by 2 seconds.
    /// </summary>
    float mTimeDead;
    Quaternion mRotationTmp;
    /// <summary>
    /// Creates both lists before Init or any reset loop reads them.
    /// </summary>
    private void Awake()
    {
        lstArrow = new List<ArrowControl>();
        lstItem = new List<Item>();
        
    }

    // Use this for initialization
    public void Init(CHAR_TYPE charType)
    {
        // Both status slots start at IDLE, so neither Update switch runs a countdown until an
        // effect sets them.
        state = CHAR_STATE.IDLE;
        subState = CHAR_STATE.IDLE;
        GetOrgData();
       
        Reset();
        effectFire.SetActive(false);
        effectExplosion.SetActive(false);
        effectPosion.SetActive(false);
        
        ResetListArrowItem();
        if (charType == CHAR_TYPE.PLAYER)
        {
            // The player type is set before RandomItemArmor runs, so that call reads the saved
            // armor choice instead of the enemy roll.
            this.charType = CHAR_TYPE.PLAYER;
            shield.gameObject.SetActive(false);
            RandomItemArmor();
            SetSkin();
        }
        else
        {
            SetdefaultSkin();
        }
        
        this.charType = charType;
        typeCollision = TYPE_COLLISION.NULL;
        mNumBeHit = 0;

        // Every body part starts Static and only the right-hand hinge stays on, which holds the
        // pose rigid until Dead makes the rig dynamic.
        rigBody.bodyType =  RigidbodyType2D.Static;
        rigHead.bodyType = RigidbodyType2D.Static;
        rigLeftHand.bodyType = RigidbodyType2D.Static;
        rigRightHand.bodyType = RigidbodyType2D.Static;
        rigRightLeg.bodyType = RigidbodyType2D.Static;
        rigLeftLeg.bodyType = RigidbodyType2D.Static;
        rigLeftLegBot.bodyType = RigidbodyType2D.Static;
        rigRightLegBot.bodyType = RigidbodyType2D.Static;
        rigRightArm.bodyType = RigidbodyType2D.Static;
        rigLeftArm.bodyType = RigidbodyType2D.Static;
        hingeLeftArm.enabled = false;
        hingeHead.enabled = false;
        hingeLeftHand.enabled = false;
        hingeLeftLeg.enabled = false;
        hingeRightHand.enabled = true;
        hingeRightLeg.enabled = false;
        hingeLeftLegBot.enabled = false;
        hingeRightLegBot.enabled = false;
        // Each Init spawns a fresh land from the pool 0.7 units below the character; Dead hides it
        // again.
        land = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Land").gameObject.GetComponent<LandControl>();
        land.Init(new Vector3(transform.position.x, transform.position.y - 0.7f, 0f), true);
        bowControl.Init(charType);
        health.SetCurrentPercent(1f);
        health.gameObject.SetActive(true);
        gameObject.SetActive(true);
        
    }
    public void SetSkin()
    {
        // PlayerPrefs returns 0 when "SkinUse" was never saved, so the first skin entry is the
        // default; the entry needs at least 16 sprites.
        int index = PlayerPrefs.GetInt("SkinUse");
        head.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[0];
        leftArm.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[1];
        leftHand.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[2];
        leftHand1.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[3];
        leftFinger.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[4];
        rightArm.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[5];
        rightHand.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[6];
        rightHand1.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[7];
        rightFinger.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[8];
        body.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[9];
        // The legs take sprites 13 to 15 for the left side and 10 to 12 for the right, unlike the
        // upper body, which follows part order.
        leftLeg.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[13];
        leftLegBot.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[14];
        leftFoot.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[15];
        rightLeg.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[10];
        rightLegBot.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[11];
        rightFoot.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSkin[index].arrSprite[12];

    }

    public void RotationLeftHand(Vector3 eulerAngle)
    {

        // Adds 90 degrees to the requested z angle before easing toward it.
        eulerAngle.z = 90 + eulerAngle.z;
        leftArm.transform.eulerAngles = Vector3.Lerp(leftArm.transform.eulerAngles, eulerAngle, mSpeed * Time.deltaTime);
    }

    public void RotationRightHand(Quaternion rotation, Vector3 position)
    {
        if (charType == CHAR_TYPE.ENEMY)
        {
            mRotationTmp = Quaternion.LookRotation(position - rightArm.transform.position, Vector3.forward);
            rightArm.transform.rotation = Quaternion.Slerp(rightArm.transform.rotation, mRotationTmp, mSpeed * Time.deltaTime);
        }
        else
        {
            mRotationTmp = Quaternion.LookRotation(rightHand.transform.position - rightArm.transform.position, Vector3.forward);
            mRotationTmp.y = 0;
            mRotationTmp.x = 0;

        }
        if (charType == CHAR_TYPE.ENEMY)
            mRotationTmp.z += 180f;
        rotation.eulerAngles += new Vector3(0, 0, 90);
        // The hand jumps straight to the given position, while only its rotation is eased, toward
        // the given rotation turned a further 90 degrees about z.
        rightHand.transform.position = position;
        rightHand.transform.rotation = Quaternion.Slerp(rightHand.transform.rotation, rotation, mSpeed * Time.deltaTime);
    }
    public void RotationHead(Vector3 eulerAngle)
    {
        // The head is set at once, with no smoothing.
        head.transform.eulerAngles = eulerAngle;
    }
    public override void Dead()
    {
        // Stops pending Invoke callbacks on this component so none fire on the dead body.
        CancelInvoke();
        Reset();
        rightArm.SetActive(true);
        rightHand.transform.position = rightHandNeo.transform.position;
        SoundManager.Instance.PlaySfx(SoundType.dead);
        base.Dead();
        // Making the rig dynamic and turning on every hinge lets the limbs fall as a ragdoll.
        rig.bodyType = RigidbodyType2D.Dynamic;
        hingeRightArm.enabled = true;
        hingeRightHand.enabled = true;
        hingeLeftArm.enabled = true;
        hingeHead.enabled = true;
        hingeLeftHand.enabled = true;
        hingeLeftLeg.enabled = true;

        hingeRightHand.enabled = true;
        hingeRightLeg.enabled = true;
        hingeLeftLegBot.enabled = true;
        hingeRightLegBot.enabled = true;
        bowControl.ReleaseBow();
        land.HideLand();
        for (int i = 0; i < lstItem.Count; i++)
        {
            lstItem[i].Release();
        }
        if (charType == CHAR_TYPE.ENEMY)
        {
            // A second Dead call on an enemy still redoes the ragdoll steps above, but this return
            // keeps it from scoring again.
            if (state == CHAR_STATE.DEAD) return;
            GameManager.Instance.AddScore(1);
            GameManager.Instance.AddCoin(1);

            Vector3 posText = transform.position;
            posText.y += 1f;
            // A headshot adds a second point and coin, so the total is 2, matching the "+2" label.
            if (typeCollision == TYPE_COLLISION.HEAD)
            {
                GameManager.Instance.AddScore(1);
                GameManager.Instance.AddCoin(1);
                PathologicalGames.PoolManager.Pools["PoolText"].Spawn("TextCoin").GetComponent<TextDamage>().Init(posText, "Headshot +2");
            }
            else
            {
                PathologicalGames.PoolManager.Pools["PoolText"].Spawn("TextCoin").GetComponent<TextDamage>().Init(posText, "+1");
                
            }
            GameManager.Instance.lstEnemy.Remove(this);
            
        }
        typeCollision = TYPE_COLLISION.NULL;
        state = CHAR_STATE.DEAD;
    }
    /// <summary>
    /// Runs the main state timer first and the sub-state timer second, then checks for the fall
    /// below the screen.
    /// </summary>
    private void Update()
    {
        switch (state)
        {
            case CHAR_STATE.FIRE:
                mTimeEffect -= Time.deltaTime;

                // Whichever of FIRE or POSION first has its timer drop below zero calls Dead.
                if (mTimeEffect < 0 && state != CHAR_STATE.DEAD)
                {
                    effectFire.SetActive(true);
                    mTimeEffect = 0;
                    Dead();
                }

                break;
            case CHAR_STATE.FREEZE:
                mTimeEffect -= Time.deltaTime;
                if (mTimeEffect < 0)
                {

                    state = CHAR_STATE.IDLE;
                    SetdefaultSkin();

                }
                break;
            case CHAR_STATE.DEAD:
                // After 2 seconds dead, a falling force is applied every frame until the body
                // passes below the screen edge.
                if (transform.position.y > -TwoPlayerManager.screenSize.y)
                {
                    mTimeDead += Time.deltaTime;
                    if (mTimeDead > 2)
                    {
                        AddForceToFall();
                    }
                }
                break;
            case CHAR_STATE.POSION:
                mTimeEffect -= Time.deltaTime;
                if (mTimeEffect < 0 && state != CHAR_STATE.DEAD)
                {
                    effectPosion.SetActive(true);
                    mTimeEffect = 0;
                    Dead();
                }
                break;
        }

        switch (subState)
        {
            case CHAR_STATE.FIRE:
                mTimeSubEffect -= Time.deltaTime;

                // Dead sets state but leaves subState as it is, so this check is what keeps the
                // expired sub-timer from calling Dead again on every later frame.
                if (mTimeSubEffect < 0 && state != CHAR_STATE.DEAD)
                {
                    effectFire.SetActive(true);
                    mTimeEffect = 0;
                    Dead();
                }

                break;
            case CHAR_STATE.FREEZE:
                mTimeSubEffect -= Time.deltaTime;
                // Unlike fire and poison, an expired freeze only returns the slot to IDLE and
                // restores the default skin.
                if (mTimeSubEffect < 0)
                {

                    subState = CHAR_STATE.IDLE;
                    SetdefaultSkin();

                }
                break;
            case CHAR_STATE.POSION:
                mTimeSubEffect -= Time.deltaTime;
                if (mTimeSubEffect < 0 && state != CHAR_STATE.DEAD)
                {
                    effectPosion.SetActive(true);
                    mTimeEffect = 0;
                    Dead();
                }
                break;
        }
        // Once off screen, enemies go back to the pool; the player only offers revive while the
        // game is playing, and both end deactivated.
        if(transform.position.y <  -GameManager.screenSize.y)
        {
            ResetListArrowItem();
            Reset();
            if (charType == CHAR_TYPE.ENEMY) {
                PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
                    } else
            {
                if (GameManager.Instance.gameState == GAME_STATE.PLAYING)
                {
                    GameManager.Instance.ShowPanelRevive();
                }
                
            }
            gameObject.SetActive(false);
        }
    }

    public override void Reset()
    {
        base.Reset();
        // rightHandNeo is the rest position the right hand returns to after aiming has moved it.
        rightHand.transform.position = rightHandNeo.transform.position;
        if (charType == CHAR_TYPE.ENEMY)
        {
            leftHand.transform.eulerAngles = GameConfig.rotEnemy;
        }
        // Re-parents the bow to the left arm, since it may have been moved elsewhere.
        bowControl.gameObject.transform.SetParent(leftArm.transform);
        bowControl.transform.localPosition = bowPosOrg;
        // Outside play, arrows and items are cleared as well; during play they stay attached.
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            ResetListArrowItem();
        }
    }

    public void AddHealth()
    {
        mNumBeHit = 0;
        // Resets stuck arrows but keeps them in lstArrow, unlike ResetListArrowItem.
        for (int i = 0; i < lstArrow.Count; i++)
        {
            lstArrow[i].Reset();


        }
        health.SetCurrentPercent(1);
        effectRecovery.SetActive(true);
        
    }

    public void AddItem(ItemType type)
    {
        Item item;
        switch (type)
        {
            case ItemType.Apple:
                item = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Apple").GetComponent<Item>();
                item.Init(new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z));
                lstItem.Add(item);
                break;
            case ItemType.ArmorHead1:
            case ItemType.ArmorHead2:
            case ItemType.ArmorHead3:
            case ItemType.ArmorHead4:
            case ItemType.ArmorHead5:
            case ItemType.ArmorHead6:
                // Armor is spawned from the pool by a prefab name equal to the enum name, so each
                // ArmorHead value needs a prefab named the same.
                item = PathologicalGames.PoolManager.Pools["Pool"].Spawn(type.ToString()).GetComponent<Item>();
                item.SetOwner(this);
                if (charType == CHAR_TYPE.ENEMY)
                {
                    item.Init(new Vector3(transform.position.x, transform.position.y + 0.65f, transform.position.z));
                    item.spriteRender.flipX = true;
                }
                else
                {
                    // The Init position is overwritten by the positionArmor anchor on the next two
                    // lines.
                    item.Init(new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z));
                    item.transform.position = positionArmor.transform.position;
                    item.transform.rotation = (positionArmor.transform.rotation);
                    item.spriteRender.flipX = false;
                }

                // Parenting to the head makes the armor follow it, including during the ragdoll
                // fall.
                item.transform.SetParent(head.transform);
                lstItem.Add(item);
                break;



        }
    }
    public void AddShield()
    {
        shield.SetOwner(this);
        shield.Init(transform.position);
        shield.gameObject.SetActive(true);
    }

    public int GetNumBeHit()
    {
        return mNumBeHit;
    }

    public void RandomItemArmor()
    {
        // A character that already holds any item gets no new armor.
        if (lstItem.Count > 0) return;
        ItemType itemType = ItemType.Limit;
        if (charType == CHAR_TYPE.ENEMY)
        {
            if (GameManager.Instance.score > 5)
            {
                // Random.Range with ints excludes the upper bound, so the roll gives values 2 to
                // 6; at a score of 5 or less enemies get Limit, which AddItem ignores.
                itemType = (ItemType)Random.Range(2, 7);

            }
            else itemType = ItemType.Limit;
        } else
        {
            // An unsaved "ArmorUse" reads as 0.
            itemType = (ItemType)PlayerPrefs.GetInt("ArmorUse");
        }
        AddItem(itemType);
    }

    public void SetArrowType(TYPE_ARROW type)
    {
        bowControl.SetArrowType(type);
    }

    public void ResetListArrowItem()
    {
        for (int i = 0; i < lstArrow.Count; i++)
        {
            lstArrow[i].Reset();

        }
        // Only active items are reset, because items already released or despawned may be
        // inactive.
        for (int i = 0; i < lstItem.Count; i++)
        {
            if (lstItem[i].gameObject.activeSelf)
                lstItem[i].Reset();
        }
        // Both lists are cleared after the loops, so they end empty whatever state each entry was
        // in.
        lstItem.Clear();
        lstArrow.Clear();


    }

    /// <summary>
    /// Passes the aim percent and shot time to the bow, which uses them to set how hard this
    /// character is.
    /// </summary>
    public void SetHardMode(float percent, float timeShoot)
    {
        bowControl.SetPercentTarget(percent, timeShoot);
    }
}
