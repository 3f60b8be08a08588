/*
 * Drives a ragdoll thrower that aims by dragging and releases a spear when the touch ends. Init
 * freezes every limb as kinematic and spawns its ground from the "Pool" pool. Update then runs a
 * small state machine. A press spawns a pooled arrow in the right hand, dragging turns the body
 * and arrow toward the drag direction, and releasing detaches the arrow and launches it with an
 * impulse. The starting pose is recorded in Awake, and ReInitAnimationDefault can put it back at
 * any time.
 */
using UnityEngine;

public class SpearMan : CharacterBase
{
    /// <summary>
    /// This is the Slerp factor per second. It is multiplied by Time.deltaTime, so at 60 fps a
    /// value of 10 moves each frame about 0.17 of the way toward the target.
    /// </summary>
    public float speedRot = 10;
    public Transform posInitArrow;

    private Vector3 posRightArm;
    private Vector3 posRightHand;
    private Vector3 posLeftArm;
    private Vector3 posLeftHand;
    private Vector3 posBody;
    private Vector3 posHead;
    private Vector3 posLeftLeg;
    private Vector3 posRightLeg;
    private Vector3 posLeftLegBot;
    private Vector3 posRightLegBot;

    private Quaternion rotRightHand;
    private Quaternion rotRightArm;
    private Quaternion rotLeftHand;
    private Quaternion rotLeftArm;
    private Quaternion rotRightLeg;
    private Quaternion rotRightLegBot;
    private Quaternion rotLeftLeg;
    private Quaternion rotLeftLegBot;
    private Quaternion rotHead;
    private Quaternion rotBody;

    /// <summary>
    /// This field selects which input handler Update runs. In the Idle and TouchDown states, Update
    /// ignores all input.
    /// </summary>
    private TouchState stateTouch;

    /// <summary>
    /// mLastPos is the point where the drag started, and the aim direction is measured from it.
    /// mTouchPos is the current pointer position in world space.
    /// </summary>
    private Vector3 mLastPos;
    private Vector3 mTouchPos;
    private Vector3 mDirectionTouch;
    private Vector3 mVelocity;
    private Vector3 mAngle;
    private Quaternion mTmpRot;
    /// <summary>
    /// This field is not read anywhere in this class.
    /// </summary>
    public float touchSensity;

    private GameObject mArrow;
    private Rigidbody2D mRigArrow;
    private ArrowControl mArrowControl;

    void Awake()
    {
        // The pose is captured before anything can move the limbs, so ReInitAnimationDefault
        // returns to the pose set in the scene.
        GetOrgValue();
    }

    public void Init(CHAR_TYPE type)
    {
        // Kinematic bodies ignore gravity and collisions, so the ragdoll holds its pose while it
        // aims instead of falling apart.
        rigBody.bodyType = RigidbodyType2D.Kinematic;
        rigHead.bodyType = RigidbodyType2D.Kinematic;
        rigLeftHand.bodyType = RigidbodyType2D.Kinematic;
        rigRightHand.bodyType = RigidbodyType2D.Kinematic;
        rigRightLeg.bodyType = RigidbodyType2D.Kinematic;
        rigLeftLeg.bodyType = RigidbodyType2D.Kinematic;
        rigLeftLegBot.bodyType = RigidbodyType2D.Kinematic;
        rigRightLegBot.bodyType = RigidbodyType2D.Kinematic;
        rigRightArm.bodyType = RigidbodyType2D.Kinematic;
        rigLeftArm.bodyType = RigidbodyType2D.Kinematic;


        hingeLeftArm.enabled = false;
        hingeHead.enabled = false;
        hingeLeftHand.enabled = false;
        hingeLeftLeg.enabled = false;
        // Only the right-hand hinge is left active. It keeps the hand, which holds the spear,
        // jointed to the arm.
        hingeRightHand.enabled = true;
        hingeRightLeg.enabled = false;
        hingeLeftLegBot.enabled = false;
        hingeRightLegBot.enabled = false;

        // The ground is placed 0.7 units below the character. For example, a character at y = 2
        // gets land at y = 1.3.
        land = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Land").gameObject.GetComponent<LandControl>();
        land.Init(new Vector3(transform.position.x, transform.position.y - 0.7f, 0), true);
        ReInitAnimationDefault();
    }
    // Update is called once per frame
    void Update()
    {
        switch (stateTouch)
        {
            case TouchState.Idle:
                break;
            case TouchState.TouchDown:break;
            // While dragging, the aim is updated first and release is checked afterwards. A drag
            // that ends this frame therefore shoots with the latest direction.
            case TouchState.TouchMove:
                TouchMove();
                TouchUp();
                break;
            // After a shot the state is TouchUp, and in that state only a new press is watched
            // for, which arms the next spear.
            case TouchState.TouchUp:
                TouchDown();
                break;
        }
    }

    private void TouchUp()
    {
        if (Input.GetMouseButtonUp(0) && stateTouch != TouchState.Idle)
        {
            ShootSpear();
            stateTouch = TouchState.TouchUp;
            mLastPos = mTouchPos;
        }
    }

    private void TouchDown()
    {
        if (Input.GetMouseButtonDown(0) && stateTouch != TouchState.TouchDown)
        {
            mLastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mTouchPos = mLastPos;
            stateTouch = TouchState.TouchMove;
            // The arrow becomes a child of the hand so that it follows the arm while aiming. It
            // stays kinematic until release so physics cannot move it.
            mArrow = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Arrow").gameObject;
            mArrow.transform.parent = rightHand1.transform;
            mArrow.transform.position = posInitArrow.position;
            mArrow.transform.rotation = rightHand1.transform.rotation;
            mArrow.transform.localScale = new Vector3(1.5f, 1, 1);
            mArrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            mArrowControl = mArrow.GetComponent<ArrowControl>();
            // The thrower's own object is passed as the owner. The arrow is initialised with the
            // default type every time.
            mArrowControl.Init(gameObject, charType, TYPE_ARROW.Default);
        }
    }

    private void TouchMove()
    {
        if (Input.GetMouseButton(0) && stateTouch == TouchState.TouchMove)
        {
            mTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The direction runs from the press point to the current point. If the pointer has not
            // moved, the difference is zero and the normalised vector is zero.
            mDirectionTouch = Vector3.Normalize(mTouchPos - mLastPos);
            mTmpRot = Quaternion.LookRotation(mDirectionTouch);
            // Clearing the quaternion's x and y leaves only z and w. The body therefore turns only
            // about the screen's z axis.
            mTmpRot.y = 0;
            mTmpRot.x = 0;
            body.transform.rotation = Quaternion.Slerp(
                body.transform.rotation, mTmpRot, speedRot * Time.deltaTime);
            // The arrow slerps from the body's rotation, which was just updated, toward the same
            // target. This keeps the arrow a step ahead of the body.
            mArrow.transform.rotation = Quaternion.Slerp(
                body.transform.rotation, mTmpRot, speedRot * Time.deltaTime);
        }
    }

    private void ShootSpear()
    {
        mDirectionTouch = mDirectionTouch.normalized;
        mDirectionTouch.x = -mDirectionTouch.x * 80;
        mDirectionTouch.y = mDirectionTouch.y * 5;
        mDirectionTouch.z = 0;
        mRigArrow = mArrow.GetComponent<Rigidbody2D>();
        mRigArrow.bodyType = RigidbodyType2D.Dynamic;
        mAngle = mArrow.transform.rotation.eulerAngles;
        // Moving the arrow back under the pool's transform frees it from the hand, so the hand's
        // motion no longer moves it.
        mArrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
        
        // The launch impulse is a fixed (40, 1, 0) rotated by the arrow's current angles. At a z
        // rotation of 0 the push is (40, 1); at 90 degrees it becomes (-1, 40).
        mVelocity = Quaternion.Euler(mAngle) * new Vector3(40,1,0);
        mRigArrow.AddForce(mVelocity, ForceMode2D.Impulse);
        // This tells the arrow's own logic that it is now in flight.
        mArrowControl.isReleaseBow = true;
    }

    public void Reset()
    {
        
    }

    public void ReInitAnimationDefault()
    {
        // The head alone is restored by local position, matching the way it was captured. Every
        // other limb uses world coordinates.
        head.transform.localPosition = posHead;
        head.transform.rotation = rotHead;

        body.transform.position = posBody;
        body.transform.rotation = rotBody;

        rightArm.transform.position = posRightArm;
        rightArm.transform.rotation = rotRightArm;

        leftArm.transform.position = posLeftArm;
        leftArm.transform.rotation = rotLeftArm;

        rightHand.transform.position = posRightHand;
        rightHand.transform.rotation = rotRightHand;

        leftHand.transform.position = posLeftHand;
        leftHand.transform.rotation = rotLeftHand;

        rightLeg.transform.position = posRightLeg;
        rightLeg.transform.rotation = rotRightLeg;

        rightLegBot.transform.position = posRightLegBot;
        rightLegBot.transform.rotation = rotRightLegBot;

        leftLeg.transform.position = posLeftLeg;
        leftLeg.transform.rotation = rotLeftLeg;

        leftLegBot.transform.position = posLeftLegBot;
        leftLegBot.transform.rotation = rotLeftLegBot;
    }

    /// <summary>
    /// Records the world position and rotation of each limb, except the head's position, which is
    /// stored in local space. ReInitAnimationDefault writes these values back.
    /// </summary>
    public void GetOrgValue()
    {
        posLeftArm = leftArm.transform.position;
        posLeftHand = leftHand.transform.position;
        posRightArm = rightArm.transform.position;
        posRightHand = rightHand.transform.position;
        posBody = body.transform.position;
        posLeftLeg = leftLeg.transform.position;
        posLeftLegBot = leftLegBot.transform.position;
        posRightLeg = rightLeg.transform.position;
        posRightLegBot = rightLegBot.transform.position;
        posHead = head.transform.localPosition;

        rotRightArm = rightArm.transform.rotation;
        rotRightHand = rightHand.transform.rotation;
        rotLeftArm = leftArm.transform.rotation;
        rotLeftHand = leftHand.transform.rotation;
        rotBody = body.transform.rotation;
        rotLeftLeg = leftLeg.transform.rotation;
        rotLeftLegBot = leftLegBot.transform.rotation;
        rotRightLeg = rightLeg.transform.rotation;
        rotRightLegBot = rightLegBot.transform.rotation;
        rotHead = head.transform.rotation;
    }
}
