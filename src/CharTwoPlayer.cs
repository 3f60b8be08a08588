/*
 * Runs one player's jointed character in the two-player match. Init respawns it with a random
 * skin, five seconds of invulnerability and its bow attached to the left arm, and while aiming the
 * bow calls RotationLeftHand, RotationHead and RotationRightHand. Update counts down status
 * effects, turning fire or poison into death and freeze back into idle. Dead turns the body into a
 * ragdoll, releases the bow and passes the other player's number to AddScore. Once the falling
 * body drops below the screen, Update calls Init to respawn it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharTwoPlayer : CharacterBase
{
    public BowTwoPlayer bowControl;
    public GameObject particleImortal;
    public Vector3 bowPosOrg;
    public Vector3 posLegBotLeft;
    public Vector3 posLegBotRight;
    public Vector3 posRightHand;
    public List<Item> lstItem;

    private CHAR_TYPE mCharType;

    private Vector3 mOrgPosition;
    private float mTimeImortal = 0;
    private float mTimeDead = 3;

    /// <summary>
    /// Caches the starting pose and position once so that every Init can put the character back
    /// there.
    /// </summary>
    private void Awake()
    {
        GetOrgData();
        mOrgPosition = transform.position;
        lstArrow = new List<ArrowControl>();
        lstItem = new List<Item>();
    }

    /// <summary>
    /// Respawns the character. Hinge joints are switched off so the limbs stay posed instead of
    /// hanging as a ragdoll. The bow is re-initialised and moved back under the left arm at
    /// bowPosOrg, after Dead had detached it.
    /// </summary>
    public void Init(int playerNum)
    {
        rightArm.SetActive(true);
        particleImortal.SetActive(true);
        isImortal = true;
        mTimeImortal = 0;
        // Restarts the dead-state timer that Update uses.
        mTimeDead = 0;
        transform.position = mOrgPosition;
        Reset();
        effectFire.SetActive(false);
        effectExplosion.SetActive(false);
        effectPosion.SetActive(false);
        SetSkin();
        typeCollision = TYPE_COLLISION.NULL;
        this.playerNum = playerNum;
        mNumBeHit = 0;
        state = CHAR_STATE.IDLE;
        hingeHead.enabled = false;
        hingeLeftArm.enabled = false;
        hingeLeftHand.enabled = false;
        hingeLeftLeg.enabled = false;
        hingeRightArm.enabled = false;
        hingeRightHand.enabled = false;
        hingeRightLeg.enabled = false;
        hingeLeftLegBot.enabled = false;
        hingeRightLegBot.enabled = false;
        if (mCharType == CHAR_TYPE.ENEMY)
        {
            leftHand.transform.eulerAngles = GameConfig.rotEnemy;
        }

        bowControl.Init(this.playerNum);
        bowControl.gameObject.transform.SetParent(leftArm.transform);
        bowControl.transform.localPosition = bowPosOrg;
        // The health display shows 2 after each respawn; Dead sets it to 0.
        UIManagerTwoPlayer.Instance.inGamePanel.SetHealth(2, playerNum);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Sets the arm angle to the given z plus 90 degrees, so a z of 30 gives 120. A Lerp with t of
    /// 1 returns the target, so the change is immediate.
    /// </summary>
    public void RotationLeftHand(Vector3 eulerAngle)
    {
        eulerAngle.z = 90 + eulerAngle.z;
        leftArm.transform.eulerAngles = Vector3.Lerp(leftArm.transform.eulerAngles, eulerAngle, 1f);
    }

    /// <summary>
    /// Puts the right hand at the given point with the arrow's rotation plus 90 degrees. The right
    /// arm then takes the z angle of a look rotation toward the hand's world position, turned a
    /// further 180 degrees for player 2.
    /// </summary>
    public void RotationRightHand(Quaternion rotation, Vector3 position)
    {
        rotation.eulerAngles = rotation.eulerAngles + new Vector3(0f, 0f, 90f);
        rightHand.transform.position = position;
        rightHand.transform.rotation = rotation;
        rotation = Quaternion.LookRotation(rightHand.transform.position);
        rotation.eulerAngles = new Vector3(0f, 0f, rotation.eulerAngles.z);
        if (playerNum == 2)
        {
            rotation.eulerAngles = rotation.eulerAngles + new Vector3(0f, 0f, 180f);
        }
        rightArm.transform.rotation = rotation;
    }

    void Update()
    {
        if (TwoPlayerManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }

        // Invulnerability ends after 5 seconds of play; time spent outside PLAYING is not counted
        // because of the return above.
        if (isImortal)
        {
            mTimeImortal += Time.deltaTime;
            if (mTimeImortal >= 5)
            {
                isImortal = false;
                particleImortal.SetActive(false);
                mTimeImortal = 0;
            }
        }

        switch (state)
        {
            // Fire and poison both count mTimeEffect down and call Dead once it drops below zero,
            // showing their own effect. Freeze instead returns the character to IDLE with the
            // default skin.
            case CHAR_STATE.FIRE:
                mTimeEffect -= Time.deltaTime;
                if (mTimeEffect < 0)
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
            // Once 2 seconds have passed after death, the body gets AddForceToFall every frame for
            // as long as it is still above the bottom of the screen.
            case CHAR_STATE.DEAD:
                Vector3 pos = transform.position;
                if (pos.y > -TwoPlayerManager.screenSize.y)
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
                if (mTimeEffect < 0 && state != CHAR_STATE.IDLE)
                {
                    effectPosion.SetActive(true);
                    mTimeEffect = 0;
                    Dead();
                }

                break;
        }

        //reset position
        if (transform.position.y < -(TwoPlayerManager.screenSize.y + 2))
        {
            Init(playerNum);
        }
    }

    public void RotationHead(Vector3 eulerAngle)
    {
        head.transform.eulerAngles = eulerAngle;
    }

    /// <summary>
    /// Turns the character into a ragdoll: after Reset, every limb body is made dynamic and its
    /// hinge joint enabled so the parts hang together. The bow is released to fall separately.
    /// AddScore gets 3 - playerNum, which is 2 for player 1 and 1 for player 2.
    /// </summary>
    public override void Dead()
    {
        UIManagerTwoPlayer.Instance.inGamePanel.SetHealth(0, playerNum);
        Reset();
        rigBody.bodyType = RigidbodyType2D.Dynamic;
        rigHead.bodyType = RigidbodyType2D.Dynamic;
        rigLeftHand.bodyType = RigidbodyType2D.Dynamic;
        rigLeftArm.bodyType = RigidbodyType2D.Dynamic;
        rigRightHand.bodyType = RigidbodyType2D.Dynamic;
        rigRightArm.bodyType = RigidbodyType2D.Dynamic;
        rigRightLeg.bodyType = RigidbodyType2D.Dynamic;
        rigLeftLeg.bodyType = RigidbodyType2D.Dynamic;
        rigLeftLegBot.bodyType = RigidbodyType2D.Dynamic;
        rigRightLegBot.bodyType = RigidbodyType2D.Dynamic;
        rig.bodyType = RigidbodyType2D.Dynamic;
        hingeHead.enabled = true;
        hingeLeftArm.enabled = true;
        hingeLeftHand.enabled = true;
        hingeLeftLeg.enabled = true;
        hingeRightArm.enabled = true;
        hingeRightHand.enabled = true;
        hingeRightLeg.enabled = true;
        hingeLeftLegBot.enabled = true;
        hingeRightLegBot.enabled = true;
        bowControl.ReleaseBow();
        typeCollision = TYPE_COLLISION.NULL;
        state = CHAR_STATE.DEAD;
        TwoPlayerManager.Instance.AddScore(3 - playerNum);
    }

    /// <summary>
    /// Resets only the arrows and items that are still active, then empties both lists so nothing
    /// is reset twice. The rotation is zeroed for the next pose.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        for (int i = 0; i < lstArrow.Count; i++)
        {
            if (lstArrow[i].gameObject.activeSelf)
            {
                lstArrow[i].Reset();
            }
        }
        for (int i = 0; i < lstItem.Count; i++)
        {
            if (lstItem[i].gameObject.activeSelf)
            {
                lstItem[i].Reset();
            }
        }
        lstItem.Clear();
        lstArrow.Clear();
        transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper one, so the values 0 to 4 are cast to
    /// TYPE_ARROW, and the chosen type lasts ten arrows.
    /// </summary>
    public void RandomItem()
    {
        TYPE_ARROW type = (TYPE_ARROW)Random.Range(0, 5);
        bowControl.SetTypeArrow(type);
    }

    public void DeActiveImortal()
    {
        isImortal = false;
        particleImortal.SetActive(false);
        mTimeImortal = 0;
    }

    /// <summary>
    /// Picks one of six skins (index 0 to 5) and assigns its sprites by fixed slot. The left leg
    /// uses slots 13 to 15 and the right leg 10 to 12, so each skin needs at least 16 sprites and
    /// arrSkin needs at least six entries.
    /// </summary>
    public void SetSkin()
    {
        int rand = Random.Range(0, 6);
        head.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[0];
        leftArm.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[1];
        leftHand.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[2];
        leftHand1.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[3];
        leftFinger.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[4];
        rightArm.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[5];
        rightHand.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[6];
        rightHand1.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[7];
        rightFinger.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[8];
        body.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[9];
        leftLeg.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[13];
        leftLegBot.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[14];
        leftFoot.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[15];
        rightLeg.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[10];
        rightLegBot.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[11];
        rightFoot.GetComponent<SpriteRenderer>().sprite = TwoPlayerManager.Instance.arrSkin[rand].arrSprite[12];
    }
}
