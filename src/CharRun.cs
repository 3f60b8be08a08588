/*
 * Drives a charging enemy that runs left along the ground toward the player and kills the player
 * on reaching them. GameManager spawns it from the pool and calls Init, which readies health,
 * effects and the animator, and spawns its own moving Land piece. From score 10 on, Init may also
 * add a shield and always adds head armor. Each frame, Update counts down the fire, freeze and
 * poison timers from state and subState, moves the runner and checks attack range. Dead awards
 * points once and releases attached items, and Reset returns items and arrows before the object is
 * despawned.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class CharRun : CharacterBase {
	/// <summary>
	/// Items spawned onto this runner by Init. Dead releases the active ones, Reset resets them,
	/// and Reset then empties the list so a pooled runner starts bare.
	/// </summary>
	public List<Item> lstItem;
	public Vector2 anchorBody;

	public float speed;

	public Animator animator;

	/// <summary>
	/// True while the runner moves; it is cleared once the runner reaches the player and set again
	/// only by Init.
	/// </summary>
	bool mIsRun;

	/// <summary>
	/// Set on the first frame in range, so the player is attacked only once per spawn.
	/// </summary>
	bool mIsAttack;

	/// <summary>
	/// Keeps the freeze animation and the Land stop from being repeated every frame while frozen.
	/// </summary>
	bool mIsAnimFreeze;
	// Use this for initialization
	void Awake () {
		GetOrgData ();
	}

	public void Init() {
		health.SetCurrentPercent (1f);
		health.gameObject.SetActive (true);
		effectFire.SetActive (false);
		effectPosion.SetActive (false);
		effectExplosion.SetActive (false);
		GetOrgData ();
		Reset ();
		SetdefaultSkin ();
		mIsRun = true;
		mIsAttack = false;
		mIsAnimFreeze = false;
		state = CHAR_STATE.IDLE;
		subState = CHAR_STATE.IDLE;
		charType = CHAR_TYPE.ENEMY;
		mNumBeHit = 0;
		animator.enabled = true;
		gameObject.SetActive (true);
		animator.Play (GameConfig.TextAnimRun);
		// The Land piece is placed 0.7 below the runner and moved along with it; freezing, the
		// attack and Dead stop it.
		land = PoolManager.Pools[GameConfig.TextPool].Spawn(GameConfig.TextLand).gameObject.GetComponent<LandControl>();
		land.Init (new Vector3 (this.transform.position.x, this.transform.position.y - 0.7f, 0), false);
		land.Move ();
		// From score 10 on, each runner has a 3 in 11 chance of a shield and always gets a piece
		// of head armor.
		if (GameManager.Instance.score >= 10) {
			RandomShield ();
			RandomItemArmorHead ();
		}
	}

	public void RandomItemArmorHead() {
		// Random.Range with ints excludes the upper bound, so this yields values 2 through 7.
		ItemType type = (ItemType)Random.Range(2, 8);
		AddItem (type);
	}

	public void RandomShield() {
		// Gives 0 to 10, so rand < 3 adds the shield 3 times in 11.
		int rand = Random.Range (0, 11);
		if (rand < 3) {
			Item item = PoolManager.Pools [GameConfig.TextPool].Spawn (ItemType.Shield.ToString ()).GetComponent<Item> ();
			item.Init(new Vector3((this.transform.position.x - 0.65f), this.transform.position.y + 0.15f, this.transform.position.z));
			item.SetOwner (this);
			item.transform.SetParent (leftArm.transform.parent);
			lstItem.Add (item);
			// A shielded runner switches to the walk animation.
			PlayAnimation (GameConfig.TextAnimWalk);
		}
	}

	public void AddItem (ItemType type) {
		Item item = PoolManager.Pools [GameConfig.TextPool].Spawn (type.ToString ()).GetComponent<Item> ();
		Vector3 defaultPos = new Vector3 ((transform.position.x - 0.12f), transform.position.y + 0.78f, transform.position.z);
		item.Init (defaultPos);
		item.transform.SetParent (head.transform);
		item.spriteRender.flipX = true;
		item.SetOwner (this);
		lstItem.Add (item);
	}

	// Update is called once per frame
	void Update () {
		Vector3 pos = this.transform.position;

		// Falling below the bottom of the screen despawns the runner; this check comes before the
		// state gate, so it also happens outside PLAYING.
		if (pos.y < -GameManager.screenSize.y) {
			Reset ();
			PoolManager.Pools[GameConfig.TextPool].Despawn (this.transform);
		}

		if (GameManager.Instance.gameState != GAME_STATE.PLAYING) {
			return;
		}

		if (this.state == CHAR_STATE.DEAD) {
			return;
		}
		// Fire and poison kill when their timer runs out, while freeze stops the runner and its
		// Land and resumes running when its timer runs out.
		switch (this.state) {
		case CHAR_STATE.FIRE: {
				mTimeEffect -= Time.deltaTime;
				if (mTimeEffect < 0) {
					if (this.state != CHAR_STATE.DEAD) {
						effectFire.SetActive (true);
						mTimeEffect = 0;
						Dead ();
					}
				}
				break;
			}
		case CHAR_STATE.FREEZE: {
				mTimeEffect -= Time.deltaTime;
				if (!mIsAnimFreeze) {
					animator.Play (GameConfig.TextAnimFreeze);
					land.StopMove ();
					mIsAnimFreeze = true;
				}
				if (mTimeEffect < 0) {
					this.state = CHAR_STATE.IDLE;
					mIsAnimFreeze = false;
					animator.Play (GameConfig.TextAnimRun);
					land.Move ();
				}
				break;
			}
		case CHAR_STATE.POSION: {
				mTimeEffect -= Time.deltaTime;
				if (mTimeEffect < 0) {
					if (this.state != CHAR_STATE.DEAD) {
						effectPosion.SetActive (true);
						mTimeEffect = 0;
						Dead ();
					}
				}
				break;
			}
		}

		// subState carries a second effect with its own timer, mTimeSubEffect, so an effect can
		// run alongside the main state.
		switch (this.subState) {
		case CHAR_STATE.FIRE: {
				mTimeSubEffect -= Time.deltaTime;
				if (mTimeSubEffect < 0) {
					if (this.state != CHAR_STATE.DEAD) {
						effectFire.SetActive (true);
						mTimeEffect = 0;
						Dead ();
					}
				}
				break;
			}
		case CHAR_STATE.FREEZE: {
				mTimeSubEffect -= Time.deltaTime;
				if (mTimeSubEffect < 0) {
					this.subState = CHAR_STATE.IDLE;
					SetdefaultSkin ();
				}
				break;
			}
		case CHAR_STATE.POSION: {
				mTimeSubEffect -= Time.deltaTime;
				if (mTimeSubEffect < 0) {
					if (this.state != CHAR_STATE.DEAD) {
						effectPosion.SetActive (true);
						mTimeEffect = 0;
						Dead ();
					}
				}
				break;
			}
		}

		// A frozen runner does not move even while mIsRun is true.
		if (mIsRun && state != CHAR_STATE.FREEZE) {
			transform.Translate (Vector3.left * Time.deltaTime * speed);
		}

		Vector3 posPlayer = GameManager.Instance.player.transform.position;

		// Within 2 world units of the player on x, the runner attacks once, kills the player and
		// then stops in place.
		if (Mathf.Abs (posPlayer.x - this.transform.position.x) <= 2.0f
		    && mIsAttack == false) {
			mIsAttack = true;
			mIsRun = false;
			animator.Play (GameConfig.TextAnimAttack);
			GameManager.Instance.player.Dead ();
			land.StopMove ();
		}

	}

	public override void Dead()
	{
		base.Dead ();
		this.animator.enabled = false;

		land.StopMove ();
		land.HideLand ();
		// state becomes DEAD only after points are awarded, so a later call returns here before
		// scoring again, though the animator and Land are still stopped.
		if (this.state == CHAR_STATE.DEAD) {
			return;
		}

		GameManager.Instance.AddScore (1);
		GameManager.Instance.AddCoin (1);
		Vector3 posText = this.transform.position;
		posText.y += 1;
		
		// A headshot adds a second point and coin, so it gives 2 score and 2 coins in all against
		// 1 and 1.
		if (this.typeCollision == TYPE_COLLISION.HEAD) {
			GameManager.Instance.AddScore (1);
			GameManager.Instance.AddCoin (1);
			PoolManager.Pools [GameConfig.TextPoolText].Spawn (GameConfig.TextKill).GetComponent<TextDamage> ().Init (posText, "Headshot +2");
		} else {
			PoolManager.Pools [GameConfig.TextPoolText].Spawn (GameConfig.TextKill).GetComponent<TextDamage> ().Init (posText, "+1");
		}

		for (int i = 0; i < lstItem.Count; i++) {
			if (lstItem [i].gameObject.activeSelf) {
				lstItem [i].Release ();
			}
		}
		// Removing the runner from lstEnemy frees a slot under the cap in GameManager.InitEnemy.
		GameManager.Instance.lstEnemy.Remove (this);
		typeCollision = TYPE_COLLISION.NULL;
		this.state = CHAR_STATE.DEAD;
	}

	public override void Reset()
	{
		base.Reset ();
		for (int i = 0; i < lstArrow.Count; i++) {
			if (lstArrow [i].gameObject.activeSelf) {
				lstArrow [i].Reset ();
			}
		}
		for (int i = 0; i < lstItem.Count; i++) {
			if (lstItem [i].gameObject.activeSelf) {
				lstItem [i].Reset ();
			}
		}
		// Emptied after the active entries are reset, so a respawned runner starts with no items
		// or arrows.
		lstItem.Clear ();
		lstArrow.Clear ();
		gameObject.SetActive (false);
	}

	public override void PlayAnimation (string nameAnim)
	{
		animator.Play (nameAnim);
	}
}
