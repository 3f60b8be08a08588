/*
 * Runs a jointed 2D character that arrows can hit. Each part is a GameObject with its own
 * Rigidbody2D, and HingeJoint2D components join the parts. Limb hits arrive through the
 * SetCollision methods, which lower the health bar, pass the arrow to CheckTypeArrow for fire,
 * poison, freeze or explosion, and count hits. A second counted hit, or any head hit, calls Dead,
 * which switches every body from kinematic to dynamic so the figure collapses as a ragdoll.
 * GetOrgData must run first to snapshot the pose and hinge anchors that Reset later restores,
 * rebuilding any hinge whose reference is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses can override Reset, Dead and PlayAnimation; the rest of the hit and effect logic is
/// shared.
/// </summary>
public class CharacterBase : MonoBehaviour
{
    public GameObject head;
    public GameObject leftHand;
    public GameObject leftHand1;
    public GameObject leftFinger;

    public GameObject rightHand;
    public GameObject rightHand1;
    public GameObject rightFinger;

    public GameObject leftArm;
    public GameObject rightArm;
    public GameObject body;
    public GameObject rightLeg;
    public GameObject leftLeg;
    public GameObject leftLegBot;
    public GameObject leftFoot;
    public GameObject rightLegBot;
    public GameObject rightFoot;




    /// <summary>
    /// Root body of the character. Reset and DeadAnimation switch it along with the part bodies,
    /// and the head, arm and leg hinges connect to it.
    /// </summary>
    public Rigidbody2D rig;
    public Rigidbody2D rigHead;
    public Rigidbody2D rigLeftArm;
    public Rigidbody2D rigLeftHand;
    public Rigidbody2D rigRightArm;
    public Rigidbody2D rigRightHand;
    public Rigidbody2D rigBody;
    public Rigidbody2D rigRightLeg;
    public Rigidbody2D rigLeftLeg;
    public Rigidbody2D rigLeftLegBot;
    public Rigidbody2D rigRightLegBot;

    /// <summary>
    /// Reset rebuilds these joints when they are null. GetOrgData reads the anchor of all nine, so
    /// all of them must exist when it runs.
    /// </summary>
    public HingeJoint2D hingeLeftHand;
    public HingeJoint2D hingeRightHand;
    public HingeJoint2D hingeRightLeg;
    public HingeJoint2D hingeRightLegBot;
    public HingeJoint2D hingeLeftLeg;
    public HingeJoint2D hingeLeftLegBot;
    public HingeJoint2D hingeHead;
    public HingeJoint2D hingeLeftArm;
    public HingeJoint2D hingeRightArm;

    public HealthBar health;

    /// <summary>
    /// Local anchor points captured by GetOrgData and given back to each new joint through
    /// ResetHinge.
    /// </summary>
    public Vector2 anchorLeftHand;
    public Vector2 anchorRightHand;
    public Vector2 anchorRightLeg;
    public Vector2 anchorRightLegBot;
    public Vector2 anchorLeftLeg;
    public Vector2 anchorLeftLegBot;
    public Vector2 anchorHead;
    public Vector2 anchorLeftArm;
    public Vector2 anchorRightArm;

    /// <summary>
    /// Local pose snapshot written by GetOrgData and copied back onto the transforms by Reset.
    /// </summary>
    protected Vector3 mPosHead;
    protected Vector3 mPosRightHand;
    protected Vector3 mPosLeftHand;
    protected Vector3 mPosRightArm;
    protected Vector3 mPosLeftArm;
    protected Vector3 mPosBody;
    protected Vector3 mPosLeftLeg;
    protected Vector3 mPosRightLeg;
    protected Vector3 mPosLeftLegBot;
    protected Vector3 mPosRightLegBot;

    protected Quaternion mRotHead;
    protected Quaternion mRotRightHand;
    protected Quaternion mRotLeftHand;
    protected Quaternion mRotRightArm;
    protected Quaternion mRotLeftArm;
    protected Quaternion mRotBody;
    protected Quaternion mRotLeftLeg;
    protected Quaternion mRotRightLeg;
    protected Quaternion mRotRightBotLeg;
    protected Quaternion mRotLeftBotLeg;
    /// <summary>
    /// Sprites put on the parts by Freeze, in the fixed order head, leftArm, leftHand, rightArm,
    /// rightHand, body, leftLeg, leftLegBot, rightLeg, rightLegBot, then index 10 for both feet.
    /// SetdefaultSkin reads arraySpriteCharDefault in the same order.
    /// </summary>
    public Sprite[] arraySpriteChar;
    public Sprite[] arraySpriteCharDefault;
    /// <summary>
    /// Slot passed to the two-player panel's SetHealth in CheckTypeArrow.
    /// </summary>
    public int playerNum;
    /// <summary>
    /// Last part hit, set both by the SetCollision methods and by CharacterCollider before it calls
    /// them.
    /// </summary>
    public TYPE_COLLISION typeCollision;
    public LandControl land;

    /// <summary>
    /// Main effect state. Fire, Posion and Freeze set FIRE, POSION and FREEZE here, and the hit
    /// logic checks it against DEAD and FREEZE.
    /// </summary>
    public CHAR_STATE state;
    public GameObject effectFire;
    public GameObject effectExplosion;
    public GameObject effectPosion;
    /// <summary>
    /// Read by CharacterCollider, which hides an arrow that hits an immortal character instead of
    /// calling any SetCollision method.
    /// </summary>
    public bool isImortal = false;
    /// <summary>
    /// Counts limb hits. The SetCollision methods call Dead once it passes 1, and the two-player
    /// panel shows 2 minus it. Head hits do not add to it.
    /// </summary>
    protected int mNumBeHit;
    /// <summary>
    /// Collects every arrow that landed through a SetCollision method; nothing in this class clears
    /// it.
    /// </summary>
    public List<ArrowControl> lstArrow;
    /// <summary>
    /// Timer for the main effect: GameConfig.timeEffect for fire and poison, GameConfig.timeFreeze
    /// for freeze. mTimeSubEffect is the matching timer for subState, and nothing in this class
    /// counts either down.
    /// </summary>
    protected float mTimeEffect;
    protected float mTimeSubEffect;
    /// <summary>
    /// Set true by Fire and Posion, but not by Freeze.
    /// </summary>
    protected bool mAttackEffect;
    protected CHAR_TYPE charType;

    #region Set Collision For Character
    /// <summary>
    /// Second effect slot, filled from an arrow's sub type. A FREEZE here counts as frozen for the
    /// explosion checks in CheckTypeArrow.
    /// </summary>
    protected CHAR_STATE subState;
    /// <summary>
    /// The hit is counted and the arrow's effects applied before the death check. Health drops by
    /// 0.5 only when a GameManager instance exists. From the second counted hit on Dead is called,
    /// and while state is DEAD the hand takes the arrow's velocity. For example, a first hit leaves
    /// mNumBeHit at 1 and the character standing, and a second hit makes it 2 and calls Dead.
    /// </summary>
    public void SetCollisionHandLeft(Vector3 velocity, ArrowControl arrow)
    {
        typeCollision = TYPE_COLLISION.LEFT_HAND;
        mNumBeHit++;
        CheckTypeArrow(arrow);

        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 0.5f);
        }
        if (mNumBeHit > 1 && state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        if (state == CHAR_STATE.DEAD)
        {
            rigLeftHand.velocity = velocity;
        }
        lstArrow.Add(arrow);
    }
    /// <summary>
    /// Same steps as SetCollisionHandLeft, pushing the right hand with the arrow's velocity when
    /// DEAD.
    /// </summary>
    public void SetCollisionHandRight(Vector3 velocity, ArrowControl arrow)
    {
        typeCollision = TYPE_COLLISION.RIGHT_HAND;
        mNumBeHit++;
        CheckTypeArrow(arrow);

        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 0.5f);
        }
        if (mNumBeHit > 1 && state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        if (state == CHAR_STATE.DEAD)
        {
            rigRightHand.velocity = velocity;
        }
        lstArrow.Add(arrow);
    }

    /// <summary>
    /// Same rules as the hand methods, applied to the left leg body; lowering health first changes
    /// nothing, as no later step here reads it.
    /// </summary>
    public void SetCollisionLegLeft(Vector3 velocity, ArrowControl arrow)
    {
        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 0.5f);
        }
        typeCollision = TYPE_COLLISION.LEFT_LEG;
        mNumBeHit++;
        CheckTypeArrow(arrow);
        if (mNumBeHit > 1 && state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        if (state == CHAR_STATE.DEAD)
        {
            rigLeftLeg.velocity = velocity;
        }
        lstArrow.Add(arrow);
    }

    /// <summary>
    /// Same rules as the hand methods, applied to the right leg body.
    /// </summary>
    public void SetCollisionLegRight(Vector3 velocity, ArrowControl arrow)
    {
        typeCollision = TYPE_COLLISION.RIGHT_LEG;
        mNumBeHit++;
        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 0.5f);
        }
        CheckTypeArrow(arrow);
        if (mNumBeHit > 1 && state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        if (state == CHAR_STATE.DEAD)
        {
            rigRightLeg.velocity = velocity;
        }
        lstArrow.Add(arrow);
    }

    /// <summary>
    /// A head hit is fatal at once. It takes a full 1 off the health percent, calls Dead without
    /// counting the hit, and always gives the head the arrow's velocity. Unlike the limb methods,
    /// CheckTypeArrow runs after Dead here.
    /// </summary>
    public void SetCollisionHead(Vector3 velocity, ArrowControl arrow)
    {
        typeCollision = TYPE_COLLISION.HEAD;

        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 1);
        }
        if (state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        rigHead.velocity = velocity;
        CheckTypeArrow(arrow);
        lstArrow.Add(arrow);
    }

    /// <summary>
    /// Same rules as the hand methods, applied to the body.
    /// </summary>
    public void SetCollisionBody(Vector3 velocity, ArrowControl arrow)
    {
        typeCollision = TYPE_COLLISION.BODY;
        mNumBeHit++;
        CheckTypeArrow(arrow);

        if (GameManager.Instance != null)
        {
            health.SetCurrentPercent(health.GetPercent() - 0.5f);
        }
        if (mNumBeHit > 1 && state != CHAR_STATE.DEAD)
        {
            Dead();
        }
        if (state == CHAR_STATE.DEAD)
        {
            rigBody.velocity = velocity;
        }
        lstArrow.Add(arrow);
    }
    #endregion
    #region Reset Character

    /// <summary>
    /// Bodies go kinematic first so physics stops moving the parts. Then each transform gets the
    /// local rotation and position saved by GetOrgData, and last, any hinge whose reference is null
    /// is recreated. The pose must be restored before hinges are added, because ResetHinge turns on
    /// autoConfigureConnectedAnchor, which works out the connected anchor from where the parts are
    /// at that moment.
    /// </summary>
    public virtual void Reset()
    {
        rigBody.bodyType = RigidbodyType2D.Kinematic;
        rigHead.bodyType = RigidbodyType2D.Kinematic;
        rigLeftArm.bodyType = RigidbodyType2D.Kinematic;
        rigRightArm.bodyType = RigidbodyType2D.Kinematic;
        rigLeftHand.bodyType = RigidbodyType2D.Kinematic;
        rigRightHand.bodyType = RigidbodyType2D.Kinematic;
        rigLeftLeg.bodyType = RigidbodyType2D.Kinematic;
        rigLeftLegBot.bodyType = RigidbodyType2D.Kinematic;
        rigRightLeg.bodyType = RigidbodyType2D.Kinematic;
        rigRightLegBot.bodyType = RigidbodyType2D.Kinematic;
        rig.bodyType = RigidbodyType2D.Kinematic;

        #region Chuyen dong cac khop ve mo vi tri ban dau
        head.transform.localRotation = mRotHead;
        head.transform.localPosition = mPosHead;

        body.transform.localRotation = mRotBody;
        body.transform.localPosition = mPosBody;

        leftHand.transform.localRotation = mRotLeftHand;
        leftHand.transform.localPosition = mPosLeftHand;

        leftArm.transform.localRotation = mRotLeftArm;
        leftArm.transform.localPosition = mPosLeftArm;

        rightArm.transform.localPosition = mPosRightArm;
        rightArm.transform.localRotation = mRotRightArm;

        rightHand.transform.localPosition = mPosRightHand;
        rightHand.transform.localRotation = mRotRightHand;

        leftLeg.transform.localRotation = mRotLeftLeg;
        leftLeg.transform.localPosition = mPosLeftLeg;

        leftLegBot.transform.localRotation = mRotLeftBotLeg;
        leftLegBot.transform.localPosition = mPosLeftLegBot;

        rightLeg.transform.localPosition = mPosRightLeg;
        rightLeg.transform.localRotation = mRotRightLeg;

        rightLegBot.transform.localPosition = mPosRightLegBot;
        rightLegBot.transform.localRotation = mRotRightBotLeg;
        #endregion
        // Only null hinges are rebuilt, so a joint that still exists keeps its current settings.
        if (hingeHead == null)
        {

            var aHead = new JointAngleLimits2D();
            aHead.max = 45;
            aHead.min = 0;
            ResetHinge(ref hingeHead, head, rig, aHead, anchorHead);
            
        }
        if (hingeRightArm == null)
        {
            // The arm and upper-leg limits are passed with useLimit false, so those joints turn
            // freely and these values are never applied.
            var aRightArm = new JointAngleLimits2D();
            aRightArm.max = 360;
            aRightArm.min = 0;
            ResetHinge(ref hingeRightArm, rightArm, rig, aRightArm, anchorRightArm, false);
        }

        if (hingeLeftArm == null)
        {
            var aLeftArm = new JointAngleLimits2D();
            aLeftArm.max = 360;
            aLeftArm.min = 0;
            ResetHinge(ref hingeLeftArm, leftArm, rig, aLeftArm, anchorLeftArm, false);
        }

        if (hingeLeftHand == null)
        {
            var aLeftHand = new JointAngleLimits2D();
            aLeftHand.max = -45;
            aLeftHand.min = 45;
            ResetHinge(ref hingeLeftHand, leftHand, rigLeftArm, aLeftHand, anchorLeftHand, true);
        }
        if (hingeRightHand == null)
        {
            var aRightHand = new JointAngleLimits2D();
            aRightHand.max = -45;
            aRightHand.min = 45;
            ResetHinge(ref hingeRightHand, rightHand, rigRightArm, aRightHand, anchorRightHand, true);
        }



        if (hingeLeftLeg == null)
        {
            var aLeftLeg = new JointAngleLimits2D();
            aLeftLeg.max = 0;
            aLeftLeg.min = 360;
            ResetHinge(ref hingeLeftLeg, leftLeg, rig, aLeftLeg, anchorLeftLeg, false);
        }

        if (hingeRightLeg == null)
        {
            var aRightLeg = new JointAngleLimits2D();
            aRightLeg.max = 0;
            aRightLeg.min = 360;
            ResetHinge(ref hingeRightLeg, rightLeg, rig, aRightLeg, anchorRightLeg, false);
        }

        if (hingeLeftLegBot == null)
        {
            var aLeftLegBot = new JointAngleLimits2D();
            aLeftLegBot.max = -110;
            aLeftLegBot.min = -70;
            ResetHinge(ref hingeLeftLegBot, leftLegBot, rigLeftLeg, aLeftLegBot, anchorLeftLegBot);
        }

        if (hingeRightLegBot == null)
        {
            var aRightLegBot = new JointAngleLimits2D();
            aRightLegBot.max = -110;
            aRightLegBot.min = -70;
            ResetHinge(ref hingeRightLegBot, rightLegBot, rigRightLeg, aRightLegBot, anchorRightLegBot);
        }
    }

    /// <summary>
    /// Adds a new HingeJoint2D to the given part and stores it back through ref, so the field is no
    /// longer null and a later Reset skips it. The joint links to rigConnect at the saved anchor
    /// and breaks above GameConfig.HingeForceBreak. It either takes the given limits or has limits
    /// switched off.
    /// </summary>
    protected void ResetHinge(ref HingeJoint2D hinge, GameObject parent, Rigidbody2D rigConnect, JointAngleLimits2D angle, Vector2 anchor, bool useLimit = true)
    {
        hinge = parent.AddComponent<HingeJoint2D>();
        hinge.connectedBody = rigConnect;
        hinge.anchor = anchor;
        hinge.autoConfigureConnectedAnchor = true;
        hinge.breakForce = GameConfig.HingeForceBreak;
        if (useLimit)
        {
            hinge.limits = angle;
        }
        else
        {
            hinge.useLimits = false;
        }
    }

    /// <summary>
    /// Making every body dynamic lets gravity and the hinges take over, so the figure falls as a
    /// ragdoll; Reset switches them back to kinematic.
    /// </summary>
    public void DeadAnimation()
    {
        rigBody.bodyType = RigidbodyType2D.Dynamic;
        rigHead.bodyType = RigidbodyType2D.Dynamic;
        rigLeftArm.bodyType = RigidbodyType2D.Dynamic;
        rigRightArm.bodyType = RigidbodyType2D.Dynamic;
        rigLeftHand.bodyType = RigidbodyType2D.Dynamic;
        rigRightHand.bodyType = RigidbodyType2D.Dynamic;
        rigLeftLeg.bodyType = RigidbodyType2D.Dynamic;
        rigLeftLegBot.bodyType = RigidbodyType2D.Dynamic;
        rigRightLeg.bodyType = RigidbodyType2D.Dynamic;
        rigRightLegBot.bodyType = RigidbodyType2D.Dynamic;
        rig.bodyType = RigidbodyType2D.Dynamic;
    }
    /// <summary>
    /// The base version starts the ragdoll and hides the health bar; it leaves state unchanged.
    /// </summary>
    public virtual void Dead()
    {
        DeadAnimation();
        health.gameObject.SetActive(false);
    }

    /// <summary>
    /// Snapshots the local pose of the ten jointed parts (not the feet) and the anchors of all nine
    /// hinges. Reset has no saved pose to restore until this has run, and every hinge field must be
    /// set when it is called.
    /// </summary>
    public void GetOrgData()
    {
        mRotHead = head.transform.localRotation;
        mPosHead = head.transform.localPosition;
        mRotBody = body.transform.localRotation;
        mPosBody = body.transform.localPosition;
        mRotLeftArm = leftArm.transform.localRotation;
        mPosLeftArm = leftArm.transform.localPosition;
        mRotLeftHand = leftHand.transform.localRotation;
        mPosLeftHand = leftHand.transform.localPosition;
        mRotRightHand = rightHand.transform.localRotation;
        mPosRightHand = rightHand.transform.localPosition;
        mPosRightArm = rightArm.transform.localPosition;
        mRotRightArm = rightArm.transform.localRotation;
        mPosRightLeg = rightLeg.transform.localPosition;
        mRotRightLeg = rightLeg.transform.localRotation;
        mRotRightBotLeg = rightLegBot.transform.localRotation;
        mPosRightLegBot = rightLegBot.transform.localPosition;
        mRotLeftLeg = leftLeg.transform.localRotation;
        mPosLeftLeg = leftLeg.transform.localPosition;
        mRotLeftBotLeg = leftLegBot.transform.localRotation;
        mPosLeftLegBot = leftLegBot.transform.localPosition;

        anchorHead = hingeHead.anchor;
        anchorLeftArm = hingeLeftArm.anchor;
        anchorLeftHand = hingeLeftHand.anchor;
        anchorRightArm = hingeRightArm.anchor;
        anchorRightHand = hingeRightHand.anchor;
        anchorLeftLeg = hingeLeftLeg.anchor;
        anchorLeftLegBot = hingeLeftLegBot.anchor;
        anchorRightLeg = hingeRightLeg.anchor;
        anchorRightLegBot = hingeRightLegBot.anchor;
    }
    #endregion
    #region Check Arrow
    /// <summary>
    /// Applies the arrow's main type, updates the two-player health display, then applies the sub
    /// type the same way into subState if not DEAD. A Default or Freeze arrow after at least two
    /// counted hits on a frozen character triggers Explostion. Explosion detonates at once, and
    /// Fire, Posion and Freeze set their state and timer. Example: a Freeze arrow as first limb hit
    /// freezes with mNumBeHit 1; a Default arrow as second limb hit sees mNumBeHit 2 with state
    /// FREEZE and explodes.
    /// </summary>
    protected void CheckTypeArrow(ArrowControl arrow)
    {
        TYPE_ARROW aType = arrow.GetType();
        switch (aType)
        {
            case TYPE_ARROW.Default:
                if (mNumBeHit > 1)
                {
                    if (state == CHAR_STATE.FREEZE || subState == CHAR_STATE.FREEZE)
                    {
                        Explostion();
                    }
                }
                break;
            case TYPE_ARROW.Explosion:
                if (state != CHAR_STATE.DEAD)
                {
                    Explostion();
                }
                break;
            case TYPE_ARROW.Fire:
                if (state != CHAR_STATE.DEAD)
                {
                    Fire(false);
                }
                break;
            case TYPE_ARROW.Freeze:
                // Checked before this arrow's Freeze is applied, so only an earlier freeze can set
                // off the explosion.
                if (mNumBeHit > 1)
                {
                    if (state == CHAR_STATE.FREEZE || subState == CHAR_STATE.FREEZE)
                    {
                        Explostion();
                    }
                }
                if (state != CHAR_STATE.DEAD)
                {
                    Freeze(false);
                }
                break;
            case TYPE_ARROW.Posion:
                if (state != CHAR_STATE.DEAD)
                {
                    Posion(false);
                }
                break;
        }
        // Only in two-player mode. A living character shows 2 minus its hit count, so 1 after the
        // first limb hit, and a DEAD one shows 0.
        if (TwoPlayerManager.Instance != null)
        {
            if (state == CHAR_STATE.DEAD)
            {
                UIManagerTwoPlayer.Instance.inGamePanel.SetHealth(0, playerNum);
            }
            else
            {
                UIManagerTwoPlayer.Instance.inGamePanel.SetHealth(2 - mNumBeHit, playerNum);
            }
        }
        // A DEAD character gets no sub-type effect.
        if (state == CHAR_STATE.DEAD)
        {
            return;
        }
        TYPE_ARROW aSubType = arrow.GetSubType();

        switch (aSubType)
        {
            case TYPE_ARROW.Default:
                if (mNumBeHit > 1)
                {
                    if (state == CHAR_STATE.FREEZE || subState == CHAR_STATE.FREEZE)
                    {
                        Explostion();
                    }
                }
                break;
            case TYPE_ARROW.Explosion:
                if (state != CHAR_STATE.DEAD)
                {
                    Explostion();
                }
                break;
            case TYPE_ARROW.Fire:
                if (state != CHAR_STATE.DEAD)
                {
                    Fire(true);
                }
                break;
            case TYPE_ARROW.Freeze:
                if (mNumBeHit > 1)
                {
                    if (state == CHAR_STATE.FREEZE || subState == CHAR_STATE.FREEZE)
                    {
                        Explostion();
                    }
                }
                if (state != CHAR_STATE.DEAD)
                {
                    Freeze(true);
                }
                break;
            case TYPE_ARROW.Posion:
                if (state != CHAR_STATE.DEAD)
                {
                    Posion(true);
                }
                break;
        }
    }

    /// <summary>
    /// The explosion effect is shown unless the character is frozen, and Dead turns the bodies
    /// dynamic. Then fixed velocities send some parts along GameConfig.forceExplosion and others
    /// the opposite way. The velocities come after Dead so they act on bodies that physics is now
    /// moving.
    /// </summary>
    public void Explostion()
    {
        if (state == CHAR_STATE.FREEZE)
        {
            effectExplosion.SetActive(false);
        }
        else
        {
            effectExplosion.SetActive(true);
        }
        Dead();

        rigBody.velocity = GameConfig.forceExplosion;
        rigHead.velocity = -1 * GameConfig.forceExplosion;
        rigLeftHand.velocity = GameConfig.forceExplosion;
        rigRightHand.velocity = -1 * GameConfig.forceExplosion;
        rigLeftLeg.velocity = -1 * GameConfig.forceExplosion;
        rigRightLeg.velocity = GameConfig.forceExplosion;
        rigRightLegBot.velocity = GameConfig.forceExplosion;
        rigLeftLegBot.velocity = GameConfig.forceExplosion;
        rig.velocity = GameConfig.forceExplosion;
    }

    /// <summary>
    /// Sets fire either as the main state with mTimeEffect or, for a sub type, as subState with
    /// mTimeSubEffect, both to GameConfig.timeEffect.
    /// </summary>
    private void Fire(bool isSubState)
    {
        mAttackEffect = true;
        if (isSubState)
        {
            mTimeSubEffect = GameConfig.timeEffect;
            subState = CHAR_STATE.FIRE;
        }
        else
        {
            state = CHAR_STATE.FIRE;
            mTimeEffect = GameConfig.timeEffect;
        }
    }
    /// <summary>
    /// Same as Fire, with the POSION state.
    /// </summary>
    private void Posion(bool isSubState)
    {
        mAttackEffect = true;
        if (isSubState)
        {
            mTimeSubEffect = GameConfig.timeEffect;
            subState = CHAR_STATE.POSION;
        }
        else
        {
            state = CHAR_STATE.POSION;
            mTimeEffect = GameConfig.timeEffect;
        }
    }

    /// <summary>
    /// Always ends with state FREEZE and timer GameConfig.timeFreeze. For a sub type the current
    /// main state moves into subState first, so a character on FIRE ends with state FREEZE and
    /// subState FIRE. Then every part gets the arraySpriteChar skin, which needs at least 11
    /// sprites. A missing SpriteRenderer or a null array is logged and stops the swap at that part,
    /// while a shorter array throws an index error that is not caught.
    /// </summary>
    protected void Freeze(bool isSubState)
    {
        if (isSubState)
        {
            subState = state;
            mTimeSubEffect = GameConfig.timeEffect;
            state = CHAR_STATE.FREEZE;
            mTimeEffect = GameConfig.timeFreeze;
        }
        else
        {
            mTimeEffect = GameConfig.timeFreeze;
            state = CHAR_STATE.FREEZE;
        }
        
        try
        {
            head.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[0];
            leftArm.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[1];
            leftHand.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[2];
            rightArm.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[3];
            rightHand.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[4];
            body.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[5];
            leftLeg.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[6];
            leftLegBot.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[7];
            rightLeg.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[8];
            rightLegBot.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[9];
            leftFoot.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[10];
            rightFoot.GetComponent<SpriteRenderer>().sprite = arraySpriteChar[10];
        }
        catch (NullReferenceException)
        {
            Debug.Log("Null exception");
        }

    }

    /// <summary>
    /// Puts back the arraySpriteCharDefault skin, with the same index order and the same exception
    /// handling as Freeze.
    /// </summary>
    protected void SetdefaultSkin()
    {
        try
        {

            head.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[0];
            leftArm.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[1];
            leftHand.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[2];
            rightArm.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[3];
            rightHand.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[4];
            body.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[5];
            leftLeg.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[6];
            leftLegBot.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[7];
            rightLeg.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[8];
            rightLegBot.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[9];
            leftFoot.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[10];
            rightFoot.GetComponent<SpriteRenderer>().sprite = arraySpriteCharDefault[10];
        }
        catch (NullReferenceException)
        {
            Debug.Log("Null exception");
        }
    }
    #endregion
    /// <summary>
    /// One impulse on the root body scaled from GameConfig.forceExplosion, x by -0.1 and y by -0.3.
    /// A force of (10, 20) gives (-1, -6).
    /// </summary>
    public void AddForceToFall()
    {
        rig.AddForce(new Vector3(-0.1f * GameConfig.forceExplosion.x, GameConfig.forceExplosion.y * -0.3f, 0), ForceMode2D.Impulse);
    }

    /// <summary>
    /// Empty hook for subclasses to play a named animation.
    /// </summary>
    public virtual void PlayAnimation(string nameAnim)
    {
        
    }

    public CHAR_TYPE GetCharType()
    {
        return charType;
    }
}
