/*
 * Aims and fires a bow for either the mouse-driven player or the computer opponent. Each frame,
 * Update either reads the mouse through TouchBegin, TouchMove and TouchUp, or runs AIShoot. Both
 * paths follow the same order: CreateArrow spawns a kinematic arrow on the bow, the aiming code
 * pulls the string and slides the arrow back by the draw length, and a shoot method moves the
 * arrow under the pool root and launches it. The flags mHaveArrow, arrowShot and arrowPrepared
 * carry that sequence across frames. Init must run before Update, because it builds the string
 * points.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowControl : MonoBehaviour
{
	public BowType bowType;

	public Character character;

	public Rigidbody2D rig;

	public LineRenderer bowStringLinerenderer;

	public GameObject gameManager;

	public GameObject arrow;

	public float timeAIShot;

	public float smoothSensity;

	private bool stringReleaseSoundPlayed;

	private bool arrowSwooshSoundPlayed;

	private List<Vector3> bowStringPosition;

	/// <summary>
	/// Middle string vertex when the bow is not drawn; every shot also resets the string to it.
	/// </summary>
	private Vector3 stringRestPosition = new Vector3(-0.44f, -0.06f, 0f);

	private float arrowStartX;

	private float length;

	private float mSensity = 1.2f;

	private float mAngleZAI;

	private float mAngleAIStep;

	private float mLengthAIStep;

	/// <summary>
	/// Seconds the mouse has been held. A hold of at least 1 second gives the drawn arrow the bow's
	/// sub type.
	/// </summary>
	private float mTimeHold;

	private bool arrowShot;

	private bool arrowPrepared;

	private bool mHaveArrow;

	private bool mShootTarget;

	private Vector3 stringPullout;

	private float mPosX;

	private float mPosY;

	private float mAngleZ;

	private float mAngleZLeftHand;

	private float mAngleZHead;

	private Quaternion mAngleZBow;

	private Vector3 mPositionTouch;

	private Quaternion mRotationArrow;

	private Vector3 mArrowPosition;

	private Vector3 mLastPosition;

	private Vector3 mCurrentPosition;

	private Vector3 mAIAngle;

	private CHAR_TYPE mCharType;

	private float mTime;

	/// <summary>
	/// Chance out of 100 that the opponent aims straight at the player; ShootAI and
	/// SetPercentTarget raise it.
	/// </summary>
	private float mPercentTarget;

	private TYPE_ARROW mTypeArrow;

	/// <summary>
	/// Stock of the selected arrow type. SetArrowType loads it and CreateArrow writes it back to
	/// PlayerPrefs.
	/// </summary>
	private int mNumArrow;

	private int mNumberShot;

	private ArrowControl arrowControl;

	public void Init(CHAR_TYPE charType)
	{
		mPercentTarget = 0f;
		rig.bodyType = RigidbodyType2D.Kinematic;
		gameManager = GameManager.Instance.gameObject;
		mCharType = charType;
		mTypeArrow = TYPE_ARROW.Default;
		bowStringLinerenderer.SetVertexCount(3);
		bowStringLinerenderer.SetWidth(0.02f, 0.02f);
		bowStringLinerenderer.useWorldSpace = false;
		bowStringLinerenderer.sortingOrder = 10;
		bowStringPosition = new List<Vector3>();
		bowStringPosition.Add(new Vector3(-0.44f, 0.6f, 0f));
		bowStringPosition.Add(new Vector3(-0.44f, -0.06f, 0f));
		bowStringPosition.Add(new Vector3(-0.43f, -0.65f, 0f));
		bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
		bowStringLinerenderer.SetPosition(1, bowStringPosition[1]);
		bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);
		arrowStartX = GameConfig.arrowStartX;
		stringPullout = stringRestPosition;
		mAngleZAI = Random.Range(-60, 60);
		mAIAngle = transform.eulerAngles;
		// Only the player's bow reads the saved bow choice, which sets both its sprite and,
		// through LaucherArrow, the sub type.
		if (charType == CHAR_TYPE.PLAYER)
		{
			bowType = (BowType)PlayerPrefs.GetInt("Bow");
			gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.arrSpriteBow[(int)bowType];
		}
		gameObject.SetActive(true);
	}

	private void Update()
	{
		// After ReleaseBow turns the bow into a falling body, the bow is hidden once it drops
		// below the screen.
		if (transform.position.y < -GameManager.screenSize.y)
		{
			gameObject.SetActive(false);
		}
		if (character.state == CHAR_STATE.FREEZE || character.state == CHAR_STATE.DEAD || ((GameManager.Instance.gameState != GAME_STATE.PLAYING && GameManager.Instance.gameState != GAME_STATE.IDLE) && GameManager.Instance.gameState != GAME_STATE.TUTORIAL))
		{
			return;
		}
		// In the tutorial, the hint is shown again after every 3 seconds without a drawn arrow.
		// mTime is the same timer AIShoot uses.
		if (GameManager.Instance.gameState == GAME_STATE.TUTORIAL && !mHaveArrow)
		{
			mTime += Time.deltaTime;
			if (mTime > 3f)
			{
				GameManager.Instance.tutorial.Init();
				mTime = 0f;
			}
		}
		if (mCharType != CHAR_TYPE.ENEMY)
		{
			TouchBegin();
			TouchMove();
			TouchUp();
			DrawBowString();
		}
		else
		{
			AIShoot();
		}
	}

	public void CreateArrow()
	{
		stringReleaseSoundPlayed = false;
		arrowSwooshSoundPlayed = false;
		arrow = null;
		// The arrow comes from the pool named "Pool" and is parented to the bow, so it follows the
		// bow until shot. The enemy's arrow is turned 180 degrees to face the other way.
		arrow = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Arrow").gameObject;
		arrow.transform.parent = transform;
		if (mCharType == CHAR_TYPE.PLAYER)
		{
			arrow.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			arrow.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
		}
		arrow.transform.localPosition = Vector3.zero;
		arrowControl = arrow.GetComponent<ArrowControl>();
		if (mCharType == CHAR_TYPE.PLAYER && mTypeArrow != TYPE_ARROW.Default)
		{
			// One special arrow is spent per draw. The new count goes to button 1 when it is
			// selected, otherwise to button 2. At zero stock, the player switches back to Default
			// and button 0 is selected.
			if (mNumArrow > 0)
			{
				mNumArrow--;
				// Saved under the type's name, which is the key SetArrowType reads.
				PlayerPrefs.SetInt(mTypeArrow.ToString(), mNumArrow);
				if (UIManager.Instance.panelInGame.arrArrowButton[1].isSelected)
				{
					UIManager.Instance.panelInGame.arrArrowButton[1].SetCount(mNumArrow);
				}
				else
				{
					UIManager.Instance.panelInGame.arrArrowButton[2].SetCount(mNumArrow);
				}
			}
			else
			{
				GameManager.Instance.player.SetArrowType(TYPE_ARROW.Default);
				UIManager.Instance.panelInGame.arrArrowButton[0].OnClick();
				UIManager.Instance.panelInGame.arrArrowButton[1].DeSelect();
				UIManager.Instance.panelInGame.arrArrowButton[2].DeSelect();
			}
		}
		arrowControl.Init(gameObject, mCharType, mTypeArrow);
		arrowControl.rig.bodyType = RigidbodyType2D.Kinematic;
		arrowShot = false;
		arrowPrepared = false;
		arrow.SetActive(true);
	}

	public void ShootArrow(bool isAuto)
	{
		Vector3 eulerAngles = transform.rotation.eulerAngles;
		// The lower bound means even a tiny draw fires with length 0.2.
		length = Mathf.Clamp(length, 0.2f, 1f);
		// The impulse is (90 * length, 1) in the bow's frame, turned by its rotation, and then y
		// is scaled by 1.2. With length 0.5 and an unrotated bow, that gives (45, 1.2).
		Vector3 force = Quaternion.Euler(new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z)) * new Vector3(90f * length, 1f, 0f);
		if (arrow != null)
		{
			arrowShot = true;
			// Moving the arrow under the pool root detaches it from the bow, so it flies on its
			// own.
			arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
			arrowControl.rig.bodyType = RigidbodyType2D.Dynamic;
			arrowControl.rig.AddForce(new Vector3(force.x, force.y * 1.2f), ForceMode2D.Impulse);
			arrowControl.isReleaseBow = true;
			arrowPrepared = false;
			stringPullout = stringRestPosition;
		}
		mTimeHold = 0f;
	}

	public void LaucherArrow(Vector3 position)
	{
		mPositionTouch = position;
		if (!arrowShot)
		{
			// The hands use mAngleZ from the previous call, since the new angle is computed
			// further down. The left hand turns 1.4 times as far, and the head is limited to ±20.
			mAngleZLeftHand = mAngleZ * 1.4f;
			mAngleZHead = Mathf.Clamp(mAngleZ, -20f, 20f);
			mAngleZLeftHand = Mathf.Clamp(mAngleZLeftHand, -30f, 100f);
			character.RotationLeftHand(new Vector3(0f, 0f, mAngleZLeftHand));
			character.RotationHead(new Vector3(0f, 0f, mAngleZHead));
			// The bow looks from its own position toward rightArmyNeo; x and y of the quaternion
			// are zeroed and 90 degrees is added around z.
			mAngleZBow = Quaternion.LookRotation(character.rightArmyNeo.transform.position - transform.position, Vector3.forward);
			mAngleZBow.x = 0f;
			mAngleZBow.y = 0f;
			mAngleZBow.eulerAngles += new Vector3(0f, 0f, 90f);
			transform.eulerAngles = mAngleZBow.eulerAngles;
			mPosX = mPositionTouch.x;
			mPosY = mPositionTouch.y;
			// The vector runs from the current point back to the touch start, so pulling left and
			// down gives an mAngleZ between 0 and 90.
			Vector2 diff = new Vector2(mLastPosition.x - mPosX, mLastPosition.y - mPosY) * mSensity;
			// A zero drag keeps the last angle instead of using Atan2(0, 0).
			if (diff.x != 0f || diff.y != 0f)
			{
				mAngleZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
			}
			// A 2-unit drag times 1.2 is 2.4, and divided by 5 it is 0.48, under the 0.5 cap. The
			// string middle then goes to x = -0.92 and the arrow to local x = 0.4 - 0.48 = -0.08.
			length = diff.magnitude / 5f;
			length = Mathf.Clamp(length, 0f, 0.5f);
			stringPullout = new Vector3(-(0.44f + length), -0.06f, 0f);
			mArrowPosition = arrow.transform.localPosition;
			mArrowPosition.x = arrowStartX - length;
			arrow.transform.localPosition = mArrowPosition;
			// The right hand is placed 0.75 units behind the arrow along its heading.
			character.RotationRightHand(arrow.transform.rotation, arrow.transform.position - new Vector3(Mathf.Cos(arrow.transform.eulerAngles.z * Mathf.Deg2Rad) * 0.75f, Mathf.Sin(arrow.transform.eulerAngles.z * Mathf.Deg2Rad) * 0.75f, 0f));
			if (mTimeHold >= GameConfig.timeHold)
			{
				// The bow type's numeric value is used directly as the arrow sub type.
				arrowControl.SetSubType((TYPE_ARROW)bowType);
			}
		}
		// Set on every call, and TouchUp needs it before it will release.
		arrowPrepared = true;
	}

	public void DrawBowString()
	{
		bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
		bowStringLinerenderer.SetPosition(1, stringPullout);
		bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);
	}

	private void TouchMove()
	{
		if (!Input.GetMouseButton(0))
		{
			return;
		}
		mTimeHold += Time.deltaTime;
		mPositionTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Only a move of more than 0.2 units from the start, and to the left of it, counts as a
		// draw. The first such frame spawns the arrow.
		if (!(Vector3.Distance(mLastPosition, mPositionTouch) > 0.2f) || !(mLastPosition.x > mPositionTouch.x))
		{
			return;
		}
		if (!mHaveArrow)
		{
			mHaveArrow = true;
			CreateArrow();
		}
		if (mHaveArrow)
		{
			LaucherArrow(mPositionTouch);
		}
	}

	private void TouchBegin()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (GameManager.Instance.gameState == GAME_STATE.TUTORIAL)
			{
				GameManager.Instance.tutorial.DeActive();
				mTime = 0f;
			}
			mTimeHold = 0f;
			mPositionTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mLastPosition = mPositionTouch;
			DrawBowString();
			GameManager.Instance.tutorial.gameObject.SetActive(false);
		}
	}

	private void TouchUp()
	{
		// Without a qualifying draw, arrowPrepared stays false and a release does nothing.
		if (Input.GetMouseButtonUp(0) && arrowPrepared)
		{
			if (!stringReleaseSoundPlayed)
			{
				stringReleaseSoundPlayed = true;
			}
			if (!arrowSwooshSoundPlayed)
			{
				SoundManager.Instance.PlaySfx(SoundType.arrowSwoosh);
				arrowSwooshSoundPlayed = true;
			}
			ShootArrow(false);
			mHaveArrow = false;
		}
	}

	private void AIShoot()
	{
		// The opponent cycles: take an arrow, ease into its aim every frame, release after
		// timeAIShot seconds, then wait for SetDelayShoot.
		if (!mHaveArrow)
		{
			TouchDownAI();
			return;
		}
		TouchMoveAI();
		mTime += Time.deltaTime;
		if (mTime > timeAIShot)
		{
			mTime = 0f;
			TouchUpAI();
		}
	}

	private void TouchDownAI()
	{
		mShootTarget = false;
		CreateArrow();
		DrawBowString();
		mHaveArrow = true;
		// Random.Range with ints excludes the top value, so the angle is -70 to 19 and the roll
		// below is 0 to 99.
		mAngleZAI = Random.Range(-70, 20);
		// Values of 1.0 to 2.9 are always above the cap, so length ends at 0.5 on every draw and
		// passes the length > 0.4 checks in ShootAI.
		length = Random.Range(10, 30) * 0.1f;
		length = Mathf.Clamp(length, 0f, 0.5f);
		mHaveArrow = true;
		// At mPercentTarget 0, a roll of 0 still counts, so the chance is 1 in 100; at 20 it is 21
		// in 100.
		if (Random.Range(0, 100) <= mPercentTarget)
		{
			mShootTarget = true;
			Vector3 velocity = GetParableInitialVelocity(transform.position, GameManager.Instance.player.transform.position);
			mAngleZAI = Mathf.Atan2(-velocity.y, -velocity.x) * Mathf.Rad2Deg;
		}
		else
		{
			mShootTarget = false;
		}
	}

	private void TouchMoveAI()
	{
		LauchArrowAI();
	}

	private void TouchUpAI()
	{
		if (mShootTarget)
		{
			ShootAI(true);
		}
		else
		{
			ShootAI(false);
		}
		mShootTarget = false;
	}

	private void LauchArrowAI()
	{
		if (!arrowShot)
		{
			// Each frame closes 10% of the gap to the target draw and angle, so the aim eases in
			// rather than snapping. The stored angle is kept within ±60.
			mLengthAIStep = Mathf.Lerp(mLengthAIStep, length, 0.1f);
			mAngleAIStep = Mathf.Lerp(mAngleAIStep, mAngleZAI, 0.1f);
			float angleLeftHand = mAngleAIStep * 1.4f;
			float angleHead = mAngleAIStep * 0.5f;
			angleHead = Mathf.Clamp(mAngleAIStep, -20f, 20f);
			mAngleAIStep = Mathf.Clamp(mAngleAIStep, -60f, 60f);
			angleLeftHand = Mathf.Clamp(angleLeftHand, -80f, 80f);
			transform.eulerAngles = new Vector3(0f, 0f, mAngleAIStep);
			character.RotationLeftHand(new Vector3(0f, 0f, angleLeftHand));
			character.RotationHead(new Vector3(0f, 0f, angleHead));
			// Signs are mirrored from LaucherArrow: the string middle goes to x = -(0.44 - step)
			// and the arrow to -0.4 + step.
			stringPullout = new Vector3(-(0.44f - mLengthAIStep), -0.06f, 0f);
			mArrowPosition = arrow.transform.localPosition;
			mArrowPosition.x = -arrowStartX + mLengthAIStep;
			arrow.transform.localPosition = mArrowPosition;
			character.RotationRightHand(arrow.transform.rotation, arrow.transform.position - new Vector3(Mathf.Cos(arrow.transform.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(arrow.transform.eulerAngles.z * Mathf.Deg2Rad), 0f));
			DrawBowString();
		}
		arrowPrepared = true;
	}

	private void ShootAI(bool isShootTarget)
	{
		if (isShootTarget)
		{
			// Targeted shots set the velocity directly, using the ballistic solution with x scaled
			// by 1.31.
			Vector3 velocity = GetParableInitialVelocity(transform.position, GameManager.Instance.player.transform.position);
			Vector3 targetVelocity = new Vector3(velocity.x * 1.31f, velocity.y);
			arrowShot = true;
			arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
			arrowControl.rig.bodyType = RigidbodyType2D.Dynamic;
			arrowControl.isReleaseBow = true;
			if (length > 0.4f)
			{
				arrowControl.rig.velocity = targetVelocity;
			}
			arrowPrepared = false;
			stringPullout = stringRestPosition;
			DrawBowString();
			// One second after release, SetDelayShoot clears mHaveArrow, and only then does
			// AIShoot draw the next arrow.
			Invoke("SetDelayShoot", 1f);
			return;
		}
		// Every second untargeted shot adds 5 to the hit chance, so after 6 such shots it has
		// grown by 15.
		mNumberShot++;
		if (mNumberShot >= 2)
		{
			SetPercentTarget(mPercentTarget + 5f, timeAIShot);
			mNumberShot = 0;
		}
		Vector3 eulerAngles = arrow.transform.rotation.eulerAngles;
		// The impulse runs along the arrow's own facing with strength 15 * length, which is 7.5
		// for the fixed length 0.5.
		Vector3 force = Quaternion.Euler(new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z)) * new Vector3(15f * length, 0f, 0f);
		arrowShot = true;
		arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
		arrowControl.rig.bodyType = RigidbodyType2D.Dynamic;
		arrowControl.isReleaseBow = true;
		if (length > 0.4f)
		{
			arrowControl.rig.AddForce(new Vector3(force.x, force.y), ForceMode2D.Impulse);
		}
		arrowPrepared = false;
		stringPullout = stringRestPosition;
		DrawBowString();
		Invoke("SetDelayShoot", 1f);
	}

	private void SetDelayShoot()
	{
		mHaveArrow = false;
		mLengthAIStep = 0f;
	}

	/// <summary>
	/// Returns a launch velocity that reaches the target under Physics2D gravity. vy sets the arc,
	/// vx is the horizontal gap divided by the flight time, and the sign of x follows the target's
	/// side.
	/// </summary>
	public Vector2 GetParableInitialVelocity(Vector3 origin, Vector3 target, float offsetY = 0f)
	{
		float gravity = Physics2D.gravity.magnitude;
		float height = Mathf.Abs(target.y - origin.y + offsetY);
		float distanceX = Mathf.Abs(target.x - origin.x);
		float velocityY = 0f;
		float time = 0f;
		float velocityX = 0f;
		// The floors on height and gravity keep the roots and divisions away from zero.
		if (height < 0.1f)
		{
			height = 0.1f;
		}
		if (gravity < 0.1f)
		{
			gravity = 0.1f;
		}
		// Target more than 1 above: vy = sqrt(2gh) just reaches that height at the top of the arc,
		// after t = vy / g.
		if (target.y - origin.y > 1f)
		{
			velocityY = Mathf.Sqrt(2f * gravity * height);
			time = velocityY / gravity;
			velocityX = distanceX / time;
		}
		else if (target.y - origin.y < -1f)
		{
			// Target more than 1 below: the arrow is launched flat, with vx = dx / sqrt(2h / g),
			// the fall time.
			velocityY = 0f;
			time = Mathf.Sqrt(2f * height / gravity);
			velocityX = distanceX / time;
		}
		else
		{
			// Near the same height: the apex is set to a quarter of dx and the flight time covers
			// up and down, 2vy / g, which makes vx equal to vy. With g = 9.81 and dx = 8, h = 2
			// and both parts are about 6.26.
			height = distanceX / 4f;
			velocityY = Mathf.Sqrt(2f * gravity * height);
			time = 2f * velocityY / gravity;
			velocityX = distanceX / time;
		}
		// A zero result, or one with NaN in it, returns Vector2.zero.
		if (velocityY == 0f && velocityX == 0f)
		{
			return Vector2.zero;
		}
		if (target.x - origin.x > 0f && !float.IsNaN(velocityY) && !float.IsNaN(velocityX))
		{
			return new Vector2(velocityX, velocityY);
		}
		if (!float.IsNaN(velocityY) && !float.IsNaN(velocityX))
		{
			return new Vector2(-velocityX, velocityY);
		}
		return Vector2.zero;
	}

	public void ReleaseBow()
	{
		// Drops the bow as a dynamic body with no parent and lets any arrow on it fall loose.
		// Update later hides the bow once it is below the screen.
		mTime = 0f;
		stringPullout = stringRestPosition;
		DrawBowString();
		rig.bodyType = RigidbodyType2D.Dynamic;
		transform.SetParent(null);
		arrowShot = true;
		if (arrow != null)
		{
			arrow.transform.parent = PathologicalGames.PoolManager.Pools["Pool"].transform;
			arrowControl.rig.bodyType = RigidbodyType2D.Dynamic;
		}
		arrow = null;
		mHaveArrow = false;
	}

	public void SetArrowType(TYPE_ARROW type)
	{
		mTypeArrow = type;
		// The stock is read from PlayerPrefs under the type's name, the same key CreateArrow
		// writes.
		mNumArrow = PlayerPrefs.GetInt(type.ToString());
	}

	/// <summary>
	/// Same draw rule as TouchMove, but the caller supplies the position instead of the mouse.
	/// </summary>
	public void TouchMoveTutorial(Vector3 position)
	{
		mPositionTouch = position;
		if (!(Vector3.Distance(mLastPosition, mPositionTouch) > 0.2f) || !(mLastPosition.x > mPositionTouch.x))
		{
			return;
		}
		if (!mHaveArrow)
		{
			mHaveArrow = true;
			CreateArrow();
		}
		if (mHaveArrow)
		{
			LaucherArrow(mPositionTouch);
		}
	}

	public void TouchBeginTutorial(Vector3 position)
	{
		mPositionTouch = position;
		mLastPosition = mPositionTouch;
		DrawBowString();
	}

	/// <summary>
	/// Releases without a mouse check, and only if TouchMoveTutorial prepared an arrow.
	/// </summary>
	public void TouchUpTutorial(Vector3 position)
	{
		if (arrowPrepared)
		{
			if (!stringReleaseSoundPlayed)
			{
				stringReleaseSoundPlayed = true;
			}
			if (!arrowSwooshSoundPlayed)
			{
				SoundManager.Instance.PlaySfx(SoundType.arrowSwoosh);
				arrowSwooshSoundPlayed = true;
			}
			ShootArrow(false);
			mHaveArrow = false;
		}
	}

	public void SetPercentTarget(float percent, float time)
	{
		// Sets the opponent's hit chance out of 100 and its seconds between drawing and releasing.
		mPercentTarget = percent;
		timeAIShot = time;
	}
}
