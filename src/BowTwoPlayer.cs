/*
 * Drives one player's bow in a two-player touch match. TouchBegin, TouchMove and TouchUp drop out
 * unless the owning character can act and the match is PLAYING, then use the first touch on the
 * player's half of the screen: world x below zero for player 1, above zero for player 2. A touch
 * begin records an anchor point, and a drag toward the player's own screen edge spawns one pooled
 * arrow, aims it and pulls it back. A touch up fires the arrow as a physics impulse, and the
 * string is a three-point line whose middle point follows the pull. ReleaseBow detaches the bow
 * and any held arrow when the character dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowTwoPlayer : MonoBehaviour
{
    public CharTwoPlayer character;
    public Rigidbody2D rig;

    public LineRenderer bowStringLinerenderer;
    public int playerNumber;
    /// <summary>
    /// Local-space position of the string's middle point at rest. It equals the middle entry set in
    /// Init, and every release puts stringPullout back to it.
    /// </summary>
    private Vector3 stringRestPosition = new Vector3(-0.44f, -0.06f, 2);

    private bool stringReleaseSoundPlayed;
    private bool arrowSwooshSoundPlayed;
    /// <summary>
    /// The three local-space string points set in Init; only the two ends are drawn from here,
    /// while the middle comes from stringPullout.
    /// </summary>
    private List<Vector3> bowStringPosition;
    /// <summary>
    /// Local x of the arrow at zero pull; aiming moves the arrow back from here by length.
    /// </summary>
    private float arrowStartX;
    /// <summary>
    /// Pull distance: 0 to 0.5 while aiming, raised to at least 0.1 when shooting.
    /// </summary>
    private float length = 0;
    /// <summary>
    /// Set on shooting or by ReleaseBow and cleared by CreateArrow; while it is set, the aiming
    /// methods leave the bow, arrow and string alone.
    /// </summary>
    private bool arrowShot;
    /// <summary>
    /// Set by each aiming call; a touch up fires only when this is set, and shooting clears it.
    /// </summary>
    private bool arrowPrepared;

    /// <summary>
    /// Makes each drag spawn only one arrow; cleared on touch up and by ReleaseBow.
    /// </summary>
    private bool mHaveArrow = false;
    private bool mShootTarget = false;
    private Vector3 stringPullout;
    public GameObject arrow;
    private float mPosX;
    private float mPosY;
    /// <summary>
    /// Bow angle in degrees. Each aiming call first applies the value computed on the call before,
    /// then recomputes it from the drag.
    /// </summary>
    private float mAngleZ;
    private float mAngleZLeftHand;
    private float mAngleZHead;
    private Ray mouseRay1;
    private RaycastHit rayHit;
    private Quaternion mRotationArrow;
    private Vector3 mArrowPosition;
    private Vector3 mLastPosition;
    private Vector3 mCurrentPosition;
    private Vector3 mPositionTouch;
    private float mTime = 0;
    /// <summary>
    /// Special arrows left; SetTypeArrow sets it to ten and CreateArrow counts it down.
    /// </summary>
    private int mNumArrow;
    private TYPE_ARROW mTypeArrow;

    /// <summary>
    /// Resets the bow for a new life. The bow body is held static, and any arrow still held is
    /// reset through its own Reset and dropped. The string is rebuilt as a three-point line in
    /// local space so that it moves with the bow.
    /// </summary>
    public void Init(int playerNumber)
    {
        rig.bodyType = RigidbodyType2D.Static;
        this.playerNumber = playerNumber;
        if (arrow != null)
        {
            arrow.GetComponent<ArrowTwoPlayer>().Reset();
            arrow = null;
        }
        bowStringLinerenderer.sortingOrder = 5;
        bowStringLinerenderer.SetVertexCount(3);
        bowStringLinerenderer.SetWidth(0.02f, 0.02f);
        bowStringLinerenderer.useWorldSpace = false;
        bowStringPosition = new List<Vector3>();
        bowStringPosition.Add(new Vector3(-0.44f, 0.58f, 2));
        bowStringPosition.Add(new Vector3(-0.44f, -0.06f, 2));
        bowStringPosition.Add(new Vector3(-0.43f, -0.58f, 2));
        bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
        bowStringLinerenderer.SetPosition(1, bowStringPosition[1]);
        bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);
        arrowStartX = 0.45f;
        // Starts undrawn so that the first DrawBowString shows a straight string.
        stringPullout = stringRestPosition;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Spawns the arrow for a new draw from the pool named Pool. It is parented to the bow at the
    /// local origin as a static body so it follows the aim until shot. The per-arrow sound flags
    /// and the shot and prepared flags are cleared here.
    /// </summary>
    public void CreateArrow()
    {
        // Hides the character's right arm while an arrow is held; CharTwoPlayer.Init shows it
        // again.
        character.rightArm.SetActive(false);
        stringReleaseSoundPlayed = false;
        arrowSwooshSoundPlayed = false;
        arrow = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ArrowTwoPlayer").gameObject;
        arrow.transform.parent = gameObject.transform;
        if (playerNumber == 1)
        {
            arrow.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            // Player 2's arrow is turned 180 degrees inside the bow. The mirrored offsets in
            // LaucherArrowPlayer2 and the negated force in ShootArrowPlayer2 depend on this turn.
            arrow.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localScale = new Vector3(1, 1, 1);
        arrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // The owner type is playerNumber - 1 cast to CHAR_TYPE, so player 1 gives value 0 and
        // player 2 gives value 1.
        arrow.GetComponent<ArrowTwoPlayer>().Init(gameObject, (CHAR_TYPE)(playerNumber - 1), mTypeArrow);
        arrowShot = false;
        arrowPrepared = false;
        arrow.SetActive(true);
        // The count drops after Init has used the type, so a type set by SetTypeArrow lasts ten
        // arrows. With mNumArrow at 10, the tenth spawn brings it to 0 and reverts to Default, so
        // only the eleventh arrow is Default.
        mNumArrow--;
        if (mNumArrow <= 0)
        {
            mTypeArrow = TYPE_ARROW.Default;
        }
    }

    /// <summary>
    /// Fires the held arrow along the bow's current rotation. Clamping length to 0.1..0.5 gives an
    /// impulse of 4 to 20; for example, a pull of 0.3 gives (12, 0) rotated by the bow angle. The
    /// arrow is moved under the pool's transform so it stops following the bow. It is made dynamic
    /// before the impulse, since a static body would not move.
    /// </summary>
    public void ShootArrow()
    {
        Vector3 rotOrg = transform.rotation.eulerAngles;


        length = Mathf.Clamp(length, 0.1f, 0.5f);
        Vector3 force = Quaternion.Euler(new Vector3(rotOrg.x, rotOrg.y, rotOrg.z)) *
                        new Vector3(40 * length, 0, 0);

        if (arrow != null)
        {
            arrowShot = true;
            arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
            arrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            arrow.GetComponent<Rigidbody2D>().AddForce(new Vector3(force.x, force.y), ForceMode2D.Impulse);
            arrowPrepared = false;
            stringPullout = stringRestPosition;
            // Marks the arrow as released on its ArrowControl and turns on its trail.
            arrow.GetComponent<ArrowControl>().isReleaseBow = true;
            arrow.GetComponent<ArrowControl>().trail.enabled = true;
        }
    }

    /// <summary>
    /// Same as ShootArrow, but the force is negated because player 2's arrow points the other way
    /// inside the bow. This method also redraws the string at rest itself.
    /// </summary>
    public void ShootArrowPlayer2()
    {
        Vector3 rotOrg = transform.rotation.eulerAngles;


        length = Mathf.Clamp(length, 0.1f, 0.5f);
        Vector3 force = Quaternion.Euler(new Vector3(rotOrg.x, rotOrg.y, rotOrg.z)) *
                        new Vector3(40 * length, 0, 0);

        if (arrow != null)
        {
            arrowShot = true;
            arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
            arrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            arrow.GetComponent<Rigidbody2D>().AddForce(new Vector3(-force.x, -force.y), ForceMode2D.Impulse);
            arrowPrepared = false;
            stringPullout = stringRestPosition;
            arrow.GetComponent<ArrowControl>().isReleaseBow = true;
            arrow.GetComponent<ArrowControl>().trail.enabled = true;
            DrawBowString();
        }
    }
    /// <summary>
    /// Aims and draws player 1's arrow from a touch screen position. The bow is turned first, using
    /// the angle from the previous call clamped to ±60; the left arm uses 1.4 times that angle
    /// clamped to ±80, and the head half of it clamped to ±20. The new angle and pull are then
    /// taken from the vector running from the touch back to the anchor in mLastPosition.
    /// </summary>
    public void LaucherArrow(Vector3 position)
    {
        mPositionTouch = Camera.main.ScreenToWorldPoint(position);

        if (!arrowShot)
        {
            mAngleZLeftHand = mAngleZ * 1.4f;
            mAngleZHead = mAngleZ * 0.5f;
            mAngleZHead = Mathf.Clamp(mAngleZHead, -20, 20);
            mAngleZ = Mathf.Clamp(mAngleZ, -60, 60);
            mAngleZLeftHand = Mathf.Clamp(mAngleZLeftHand, -80, 80);

            gameObject.transform.eulerAngles = new Vector3(0, 0, mAngleZ);
            character.RotationLeftHand(new Vector3(0, 0, mAngleZLeftHand));
            character.RotationHead(new Vector3(0, 0, mAngleZHead));
            mPosX = mPositionTouch.x;
            mPosY = mPositionTouch.y;
            // Example: anchor (-2, 0) and touch (-4, -1) give diff (2, 1), an angle of about 26.6
            // degrees and a length of sqrt(5)/5, about 0.447.
            Vector2 diff = new Vector2(mLastPosition.x - mPosX, mLastPosition.y - mPosY);
            // A zero diff keeps the old angle instead of using Atan2(0, 0). This happens on the
            // call right after CreateArrow, which moves the anchor to the touch.
            if (diff.x != 0 || diff.y != 0)
                mAngleZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            length = diff.magnitude / 5;
            length = Mathf.Clamp(length, 0, 0.5f);
            // With the example length of 0.447, the string middle goes to x = -0.887 and the
            // arrow's local x to 0.45 - 0.447 = 0.003.
            stringPullout = new Vector3(-(0.44f + length), -0.06f, 2);
            mArrowPosition = arrow.transform.localPosition;
            mArrowPosition.x = arrowStartX - length;
            arrow.transform.localPosition = mArrowPosition;
            // The right hand goes one unit behind the arrow along the arrow's own direction.
            character.RotationRightHand(arrow.transform.rotation, arrow.transform.position -
                                                                  new Vector3(
                                                                      Mathf.Cos(arrow.transform.eulerAngles.z * Mathf.Deg2Rad),
                                                                      Mathf.Sin(arrow.transform.eulerAngles.z * Mathf.Deg2Rad),
                                                                      0));
            DrawBowString();
        }

        // Marks the arrow ready for a touch up, whether or not the aim was updated.
        arrowPrepared = true;
    }

    /// <summary>
    /// Mirror of LaucherArrow for player 2. The diff runs from the anchor to the touch, so a drag
    /// to the right gives angles near zero. As the pull grows, the arrow and string move toward
    /// positive x to match the arrow's 180-degree turn. The hand sits 1.1 units behind the arrow
    /// instead of one.
    /// </summary>
    void LaucherArrowPlayer2(Vector3 position)
    {
        mPositionTouch = Camera.main.ScreenToWorldPoint(position);

        if (!arrowShot)
        {
            mAngleZLeftHand = mAngleZ * 1.4f;
            mAngleZHead = mAngleZ * 0.5f;
            mAngleZHead = Mathf.Clamp(mAngleZHead, -20, 20);
            mAngleZ = Mathf.Clamp(mAngleZ, -60, 60);
            mAngleZLeftHand = Mathf.Clamp(mAngleZLeftHand, -80, 80);

            gameObject.transform.eulerAngles = new Vector3(0, 0, mAngleZ);
            character.RotationLeftHand(new Vector3(0, 0, mAngleZLeftHand));
            character.RotationHead(new Vector3(0, 0, mAngleZHead));
            mPosX = mPositionTouch.x;
            mPosY = mPositionTouch.y;
            Vector2 diff = new Vector2(mPosX - mLastPosition.x, mPosY - mLastPosition.y);
            if (diff.x != 0 || diff.y != 0)
                mAngleZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            length = diff.magnitude / 5;
            length = Mathf.Clamp(length, 0, 0.5f);
            // Example: a length of 0.3 puts the string middle at x = -0.14 and the arrow's local x
            // at -0.45 + 0.3 = -0.15.
            stringPullout = new Vector3(length - 0.44f, -0.06f, 2);
            mArrowPosition = arrow.transform.localPosition;
            mArrowPosition.x = -arrowStartX + length;
            arrow.transform.localPosition = mArrowPosition;
            character.RotationRightHand(arrow.transform.rotation, arrow.transform.position -
                                                                  new Vector3(
                                                                      Mathf.Cos(arrow.transform.eulerAngles.z * Mathf.Deg2Rad) * 1.1f,
                                                                      Mathf.Sin(arrow.transform.eulerAngles.z * Mathf.Deg2Rad) * 1.1f,
                                                                      0));
            DrawBowString();
        }

        arrowPrepared = true;
    }

    /// <summary>
    /// Redraws the string from its fixed ends and the current stringPullout, so callers must change
    /// stringPullout first.
    /// </summary>
    public void DrawBowString()
    {
        bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
        bowStringLinerenderer.SetPosition(1, stringPullout);
        bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);
    }

    /// <summary>
    /// A dead or frozen character, or a match not in PLAYING state, ignores the touch; otherwise
    /// the touch goes to the handler for this player's half.
    /// </summary>
    public void TouchMove()
    {
        if (character.state == CHAR_STATE.DEAD || character.state == CHAR_STATE.FREEZE ||
            TwoPlayerManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }

        if (playerNumber == 1)
        {
            TouchMovePlayer1();
        }
        else
        {
            TouchMovePlayer2();
        }
    }

    /// <summary>
    /// Same gate as TouchMove, applied at the start of a touch.
    /// </summary>
    public void TouchBegin()
    {
        if (character.state == CHAR_STATE.DEAD || character.state == CHAR_STATE.FREEZE ||
            TwoPlayerManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }

        if (playerNumber == 1)
        {
            TouchBeginPlayer1();
        }
        else
        {
            TouchBeginPlayer2();
        }
    }

    public void TouchUp()
    {
        if (character.state == CHAR_STATE.DEAD || character.state == CHAR_STATE.FREEZE ||
            TwoPlayerManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }
        if (playerNumber == 1)
        {
            TouchUpPlayer1();

        }
        else
        {
            TouchUpPlayer2();
        }
    }

    /// <summary>
    /// Only the first touch on the left half is used, and the return stops later touches from being
    /// read. A move counts only once it is more than 0.2 units from the anchor and to its left, so
    /// short or rightward drags neither spawn nor aim an arrow.
    /// </summary>
    void TouchMovePlayer1()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x < 0)
            {
                if (Vector3.Distance(mLastPosition, mPositionTouch) > 0.2f)
                {
                    if (mLastPosition.x > mPositionTouch.x)
                    {
                        if (!mHaveArrow)
                        {
                            mHaveArrow = true;
                            CreateArrow();
                            // The anchor moves to the spawn point, so the pull is measured from
                            // where the drag first passed the threshold. The aiming call just
                            // below therefore sees a zero diff.
                            mLastPosition = mPositionTouch;
                        }

                        if (mHaveArrow)
                        {
                            LaucherArrow(Input.touches[i].position);
                        }
                    }
                }

                return;
            }
        }
    }

    /// <summary>
    /// Records the anchor for a new drag from the first touch on the left half.
    /// </summary>
    void TouchBeginPlayer1()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x < 0)
            {
                mLastPosition = mPositionTouch;
                DrawBowString();
                return;
            }
        }
    }

    /// <summary>
    /// Fires only if a touch on the left half is present and the arrow has been aimed. The swoosh
    /// plays once per arrow because CreateArrow clears its flag.
    /// </summary>
    void TouchUpPlayer1()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x < 0 && arrowPrepared)
            {
                if (!stringReleaseSoundPlayed)
                {
                    stringReleaseSoundPlayed = true;
                }

                //string release and arrow shoot
                if (!arrowSwooshSoundPlayed)
                {
                    SoundManager.Instance.PlaySfx(SoundType.arrowSwoosh);
                    arrowSwooshSoundPlayed = true;
                }

                stringPullout = stringRestPosition;
                DrawBowString();
                ShootArrow();
                // Cleared so the next qualifying drag spawns a new arrow.
                mHaveArrow = false;
                Debug.Log("TrDebug Touch up Player 1");
                return;
            }
        }
    }

    /// <summary>
    /// Player 2's anchor comes from the first touch on the right half.
    /// </summary>
    void TouchBeginPlayer2()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x > 0)
            {
                mLastPosition = mPositionTouch;
                DrawBowString();
                return;
            }
        }
    }

    /// <summary>
    /// Mirror of TouchMovePlayer1 for the right half: the drag must move right of the anchor by
    /// more than 0.2 units.
    /// </summary>
    void TouchMovePlayer2()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {

            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x > 0)
            {
                if (Vector3.Distance(mLastPosition, mPositionTouch) > 0.2f)
                {
                    if (mLastPosition.x < mPositionTouch.x)
                    {
                        if (!mHaveArrow)
                        {
                            mHaveArrow = true;
                            CreateArrow();
                            mLastPosition = mPositionTouch;
                        }

                        if (mHaveArrow)
                        {
                            LaucherArrowPlayer2(Input.touches[i].position);
                        }
                    }
                }

                return;
            }
        }
    }

    /// <summary>
    /// Mirror of TouchUpPlayer1 for the right half. Here the string is reset after shooting, and
    /// ShootArrowPlayer2 has already drawn it at rest.
    /// </summary>
    void TouchUpPlayer2()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            mPositionTouch = Camera.main.ScreenToWorldPoint(Input.touches[i].position);
            if (mPositionTouch.x > 0 && arrowPrepared)
            {
                if (!stringReleaseSoundPlayed)
                {
                    stringReleaseSoundPlayed = true;
                }

                //string release and arrow shoot
                if (!arrowSwooshSoundPlayed)
                {
                    SoundManager.Instance.PlaySfx(SoundType.arrowSwoosh);
                    arrowSwooshSoundPlayed = true;
                }

                ShootArrowPlayer2();
                mHaveArrow = false;
                stringPullout = stringRestPosition;
                DrawBowString();
                return;
            }
        }
    }

    /// <summary>
    /// Called when the character dies. The string is drawn at rest, and the bow is made dynamic and
    /// unparented so it falls on its own, with arrowShot blocking further aiming. A held arrow is
    /// moved under the pool's transform as a dynamic body and forgotten, so it drops without an
    /// impulse.
    /// </summary>
    public void ReleaseBow()
    {
        mTime = 0;
        stringPullout = stringRestPosition;
        DrawBowString();
        rig.bodyType = RigidbodyType2D.Dynamic;
        transform.SetParent(null);
        arrowShot = true;
        if (arrow != null)
        {
            arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
            arrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        arrow = null;
        mHaveArrow = false;
    }

    /// <summary>
    /// Selects a special arrow type for the next ten spawns, as counted in CreateArrow.
    /// </summary>
    public void SetTypeArrow(TYPE_ARROW type)
    {
        mTypeArrow = type;
        mNumArrow = 10;
    }
}
