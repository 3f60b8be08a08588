/*
 * Drives one pooled arrow from spawn to despawn. Init prepares it for a shooter and an arrow type.
 * While it flies, Update turns it along its velocity and sends it back to the pool once it leaves
 * the screen. SetCollider pins it to whatever it hit. Sprites come from GameManager when that
 * exists, otherwise from TwoPlayerManager. Reset must run before the object goes back to the pool,
 * so that effects and flags don't carry over to the next spawn.
 */
using PathologicalGames;
using UnityEngine;

public class ArrowControl : MonoBehaviour
{
	public GameObject bow;

	public GameObject particleBlood;

	public GameObject particlePosion;

	public TrailRenderer trail;

	public Rigidbody2D rig;

	public SpriteRenderer spriteRender;

	public GameObject effectFire;

	public GameObject effectFreeze;

	/// <summary>
	/// Checked in Update: once this is set, the arrow is no longer reset for leaving the screen.
	/// </summary>
	public bool isCollision;

	public bool isReleaseBow;

	public Color color = Color.white;

	protected bool mIsRotation;

	protected CHAR_TYPE mCharType;

	protected TYPE_ARROW mType;

	protected TYPE_ARROW mSubType;

	private void Start()
	{
		mIsRotation = true;
		trail.sortingOrder = 10;
	}

	/// <summary>
	/// SetType runs first, so its effect objects switch on, but the sprite it picked is then
	/// replaced by entry mType + 1. The sub type starts as Default on every reuse.
	/// </summary>
	public virtual void Init(GameObject _bow, CHAR_TYPE charType, TYPE_ARROW type)
	{
		trail.enabled = true;
		trail.Clear();
		SetType(type);
		if (GameManager.Instance != null)
		{
			spriteRender.sprite = GameManager.Instance.arrSpriteArrow[(int)(mType + 1)];
		}
		else
		{
			spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[(int)(mType + 1)];
		}
		mSubType = TYPE_ARROW.Default;
		mIsRotation = true;
		bow = _bow;
		// Turns physics back on after SetCollider switched it off on an earlier use.
		rig.simulated = true;
		mCharType = charType;
	}

	private void Update()
	{
		if (mCharType == CHAR_TYPE.PLAYER)
		{
			if (rig.velocity != Vector2.zero && mIsRotation)
			{
				Vector3 velocity = rig.velocity;
				// Atan2 gives radians and Rad2Deg turns them into degrees, so a velocity of (1, 1)
				// gives 45.
				float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
				// Player arrows keep their current y angle, while enemy arrows force it to 0.
				transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, angle);
			}
		}
		else if (rig.velocity != Vector2.zero && mIsRotation)
		{
			Vector3 velocity = rig.velocity;
			float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0f, 0f, angle);
		}
		// Only the bottom and right edges are tested, against GameManager.screenSize.
		if (!isCollision && (transform.position.y < -GameManager.screenSize.y || transform.position.x > GameManager.screenSize.x))
		{
			Reset();
		}
	}

	public virtual void SetCollider(Transform transform, bool isCollisionTrap = false)
	{
		particleBlood.SetActive(true);
		mIsRotation = false;
		// With simulation stopped and the hit transform as parent, the arrow moves along with what
		// it hit. Entry 0 is the sprite shown once it is stuck.
		rig.simulated = false;
		base.transform.SetParent(transform);
		if (GameManager.Instance != null)
		{
			spriteRender.sprite = GameManager.Instance.arrSpriteArrow[0];
		}
		else
		{
			spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[0];
		}
		trail.enabled = false;
	}

	public virtual void Reset()
	{
		rig.bodyType = RigidbodyType2D.Dynamic;
		isCollision = false;
		isReleaseBow = false;
		effectFire.SetActive(false);
		effectFreeze.SetActive(false);
		particlePosion.SetActive(false);
		// The active check stops a second Reset from despawning the same transform again.
		if (gameObject.activeSelf)
		{
			PoolManager.Pools["Pool"].Despawn(transform);
			gameObject.SetActive(false);
		}
	}

	public TYPE_ARROW GetType()
	{
		return mType;
	}

	public TYPE_ARROW GetSubType()
	{
		return mSubType;
	}

	/// <summary>
	/// Makes the same sprite and effect choices as SetType, but records the value as the sub type;
	/// LaucherArrow calls it after a long hold.
	/// </summary>
	public void SetSubType(TYPE_ARROW type)
	{
		mSubType = type;
		switch (type)
		{
		case TYPE_ARROW.Default:
			break;
		case TYPE_ARROW.Explosion:
			if (GameManager.Instance != null)
			{
				spriteRender.sprite = GameManager.Instance.arrSpriteArrow[4];
			}
			else
			{
				spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[4];
			}
			break;
		case TYPE_ARROW.Fire:
			effectFire.SetActive(true);
			break;
		case TYPE_ARROW.Freeze:
			if (GameManager.Instance != null)
			{
				spriteRender.sprite = GameManager.Instance.arrSpriteArrow[2];
			}
			else
			{
				spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[2];
			}
			effectFreeze.SetActive(true);
			break;
		case TYPE_ARROW.Posion:
			particlePosion.SetActive(true);
			break;
		}
	}

	public void SetType(TYPE_ARROW type)
	{
		mType = type;
		switch (type)
		{
		case TYPE_ARROW.Default:
			break;
		case TYPE_ARROW.Explosion:
			if (GameManager.Instance != null)
			{
				spriteRender.sprite = GameManager.Instance.arrSpriteArrow[4];
			}
			else
			{
				spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[4];
			}
			break;
		case TYPE_ARROW.Fire:
			effectFire.SetActive(true);
			break;
		case TYPE_ARROW.Freeze:
			if (GameManager.Instance != null)
			{
				spriteRender.sprite = GameManager.Instance.arrSpriteArrow[2];
			}
			else
			{
				spriteRender.sprite = TwoPlayerManager.Instance.arrSpriteArrow[2];
			}
			effectFreeze.SetActive(true);
			break;
		case TYPE_ARROW.Posion:
			particlePosion.SetActive(true);
			break;
		}
	}
}
