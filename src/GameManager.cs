/*
 * Runs a round of the game as a single scene-wide instance. Start loads saved data and resets to
 * the menu, and on the first launch it seeds default items and starts the tutorial. Play then
 * starts a round, and Update spawns enemies only while PLAYING. As the score grows, AddScore
 * raises the enemy cap, shortens spawn intervals and makes archers harder, and InitEnemy uses
 * those values. A loss goes through ShowPanelRevive, which allows one revive per round paid by an
 * ad before GameOver saves the best score.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

[System.Serializable]
public class Skin {
	public Sprite[] arrSprite;
}
public class GameManager : MonoBehaviour {
	/// <summary>
	/// World position of the screen's top-right corner, set in Awake. Runners spawn at its x, and
	/// CharRun despawns below its negative y.
	/// </summary>
	static public Vector3 screenSize;

	public GameMode gameMode;

	public Character player;

	public SpearMan spear;

	public Tutorial tutorial;

	public List<GameObject> arrayPositionMagic;

	/// <summary>
	/// Magic positions held by living casters. A position moves between this list and
	/// arrayPositionMagic, so two casters never share one.
	/// </summary>
	public List<GameObject> arrPosMagicUse;

	/// <summary>
	/// Enemies alive in the round; InitEnemy spawns only while this count is below mNumberEnemy.
	/// </summary>
	public List<CharacterBase> lstEnemy;

	public GAME_STATE gameState;

	public Skin[] arrSkin;

	public Sprite[] arrSpriteArrow;
	public Sprite[] arrIconArrow;
	public Sprite[] arrSpriteBow;

	public int score;
	public int highScore;
	public int headShot;
	public int coin;
	public int coinInRound;
	TYPE_ARROW mArrowType;

	int mNumberEnemy;
	int mNumEnemyActive;
	int mNumberMagic;

	int mNumberPlay;
	int[] mArrNumberArrow;

	float mTime;
	float mTimeSpawnEnemy;
	float mMaxTimeSpawnEnemy;

	float mTimeShoot;
	/// <summary>
	/// Passed with mTimeShoot to each archer's SetHardMode. Play sets the two to 2 and 10, and
	/// AddScore lowers mTimeShoot and raises this as the score grows.
	/// </summary>
	float mPercentTarget;

	bool mIsRivive;

	static GameManager _instance;

	Vector3 mPosOrgPlayer;

	public float minTimeSpawnEnemy = 1f;

	public static GameManager Instance { 
		get{ return _instance;} 
	}

	void Awake()
	{
		mNumberPlay = 0;
		mPosOrgPlayer = this.player.transform.position;
		screenSize = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width, Screen.height, 0));

		// The first instance stays, and any later one destroys its own object.
		if (_instance == null) {
			_instance = this;
		} else {
			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		switch (gameState) {
		case GAME_STATE.LOSE :
			break;
		case GAME_STATE.PLAYING :
			InitEnemy ();
			break;
		case GAME_STATE.WIN :
			break;
		case GAME_STATE.PAUSE :
			break;
		case GAME_STATE.IDLE :

			break;
		}
	}

	// Use this for initialization
	void Start () {
		LoadData ();
		MainMenuState ();

		// GetInt returns 0 for a missing key, so this block runs only on the first launch. It
		// seeds 5 of each selected arrow, the default bow and the default skin, then enters the
		// tutorial.
		if (PlayerPrefs.GetInt (GameConfig.TextFirstTime) == 0) {
			PlayerPrefs.SetInt (GameConfig.ArrowSelect1, 5);
			PlayerPrefs.SetInt (GameConfig.ArrowSelect2, 5);
			PlayerPrefs.SetInt (GameConfig.TextFirstTime, 1);
			PlayerPrefs.SetInt (BowType.Default.ToString (), 1);
			PlayerPrefs.SetInt (SkinType.Char1.ToString (), 1);
			gameState = GAME_STATE.TUTORIAL;
			tutorial.Init ();
			UIManager.Instance.Tutorial ();
		}
	}


	public void LoadData() {
		highScore = Singleton<Profile>.Instance.GetBestScore ();
		coin = PlayerPrefs.GetInt (GameConfig.TextCoin);
		mArrNumberArrow = new int[5];
		for (int i = 0; i < 5; i++) {
			mArrNumberArrow [i] = PlayerPrefs.GetInt (((TYPE_ARROW)i).ToString ());
		}
	}

	public void MainMenuState() {
		gameState = GAME_STATE.IDLE;
		mNumberEnemy = 1;
		mNumEnemyActive = 0;
		mNumberMagic = 0;
		score = 0;
		for (int i = arrPosMagicUse.Count - 1; i >= 0; i--) {
			arrayPositionMagic.Add(arrPosMagicUse[i]);
			arrPosMagicUse.Remove (arrayPositionMagic [arrayPositionMagic.Count - 1]);
		}
		for (int i = lstEnemy.Count - 1; i >= 0 ; i--) {
			lstEnemy [i].Reset ();
			lstEnemy [i].gameObject.SetActive (false);
			lstEnemy [i].land.gameObject.SetActive (false);
		}
		lstEnemy.Clear ();
		mMaxTimeSpawnEnemy = GameConfig.timeInitEnemy;
		// With the defaults, the first interval falls between 1 and 5 seconds.
		mTimeSpawnEnemy = Random.Range(minTimeSpawnEnemy, mMaxTimeSpawnEnemy);
		player.transform.position = mPosOrgPlayer;
		player.Init (CHAR_TYPE.PLAYER);
		player.land.Init(player.land.transform.position, false);
	}

	public void InitEnemy () {
		// Spawning waits while the live count is at the cap, and the timer advances only while
		// below it.
		if (mNumberEnemy > lstEnemy.Count) {
			mTime += Time.deltaTime;
			if (mTime >= mTimeSpawnEnemy) {
				mNumEnemyActive++;
				int type = Random.Range(0, 3);
				// With 10 or more casters counted, the roll is lowered by one. A roll that then
				// matches no case spawns nothing but still restarts the timer.
				if (mNumberMagic >= 10) {
					type -= 1;
				}
				Vector3 pos = Vector3.zero;
				if (this.score < 2) {
					type = 0;
				}
				switch ((TYPE_ENEMY)type) {
				case TYPE_ENEMY.ARCHER:
					pos.x = Random.Range (GameConfig.limitLeftX, GameConfig.limitRightX);
					// y lies between the player's height and 1.5 below the top of the screen.
					pos.y = Random.Range (this.player.transform.position.y, screenSize.y - 1.5f);
					Character character = PoolManager.Pools [GameConfig.TextPool].Spawn (GameConfig.TextArchers).gameObject.GetComponent<Character> ();
					character.transform.position = pos;
					character.Init (CHAR_TYPE.ENEMY);
					character.SetHardMode (mPercentTarget, mTimeShoot);
					// Once the player has been hit, an archer with no items gets an apple 3 times
					// in 4, since Range(0, 4) gives 0 to 3.
					if (player.GetNumBeHit () > 0 && Random.Range (0, 4) <= 2 && character.lstItem.Count == 0) {
						character.AddItem (ItemType.Apple);
					}

					character.RandomItemArmor ();

					if (!lstEnemy.Contains (character)) {
						this.lstEnemy.Add (character);
					}
					break;
				case TYPE_ENEMY.TANKER:
					pos.y = this.player.transform.position.y - 0.3f;
					pos.x = screenSize.x;
					CharRun characterRun = PoolManager.Pools [GameConfig.TextPool].Spawn (GameConfig.TextTanker).gameObject.GetComponent<CharRun> ();
					characterRun.transform.position = pos;
					characterRun.Init ();
					if (!this.lstEnemy.Contains (characterRun)) {
						this.lstEnemy.Add (characterRun);
					}
					break;
				case TYPE_ENEMY.MAGIC:
					mNumberMagic++;
					// The chosen position moves to the used list until RestoreMagicPos returns it.
					arrPosMagicUse.Add(arrayPositionMagic [Random.Range(0, arrayPositionMagic.Count)]);
					arrayPositionMagic.Remove (arrPosMagicUse [arrPosMagicUse.Count - 1]);
					pos = arrPosMagicUse [arrPosMagicUse.Count - 1].transform.position;
					MagicControl magicBall = PoolManager.Pools [GameConfig.TextPool].Spawn (GameConfig.TextMagic).GetComponent<MagicControl> ();
					magicBall.SetTeleport ();
					magicBall.Init (arrPosMagicUse[arrPosMagicUse.Count - 1]);
					this.lstEnemy.Add(magicBall);
					break;
				}
				// A new interval is drawn after every spawn attempt, so a lowered
				// mMaxTimeSpawnEnemy takes effect from the next spawn.
				mTimeSpawnEnemy = Random.Range (minTimeSpawnEnemy, mMaxTimeSpawnEnemy);
				mTime = 0;
			}
		}
	}

	public void ShowPanelRevive() {
		// Goes straight to GameOver if the revive was already used this round or no ad is ready;
		// otherwise it pauses and shows the revive panel.
		if (mIsRivive || !UnityAdsManager.Instance.IsReady ()) {
			GameOver ();
			return;
		}
		this.gameState = GAME_STATE.PAUSE;
		UIManager.Instance.SetActivePanelRivie ();
	}

	public void GameOver() {
		mIsRivive = false;
		this.gameState = GAME_STATE.LOSE;
		UIManager.Instance.RateUsCheck ();
		this.highScore = Singleton<Profile>.Instance.GetBestScore ();
		// The score is saved only when the round beat the stored best.
		if (this.highScore < this.score) {
			Singleton<Profile>.Instance.SaveBestScore (this.score);
		}
		Plugin.AdmobController.instance.showInterstitialWithCount ();
		UIManager.Instance.Result ();
		FBAnalytics.Instance.OnGameOver (this.score);
		SoundManager.Instance.StopMusic ();
		SoundManager.Instance.PlaySfx (SoundType.GameOver);

	}

	public void Play() {
		gameState = GAME_STATE.PLAYING;
		coinInRound = 0;
		mIsRivive = false;
		UIManager.Instance.panelInGame.Init ();
		// Archer difficulty restarts here each round. The enemy cap and spawn interval are reset
		// only by MainMenuState, and Play leaves them as they are.
		mTimeShoot = 2f;
		mPercentTarget = 10;
		SoundManager.Instance.StopMusic ();
		SoundManager.Instance.PlayMusic (SoundType.bg, true);
	}

	public void AddScore(int score) {
		this.score += score;
		UIManager.Instance.panelInGame.SetScore (this.score);
		// Bands are tested from highest down, so only one applies, and a score of 5 or less keeps
		// the values set by MainMenuState and Play. For example, a score of 6 allows 2 enemies,
		// spawn intervals up to 4 s, a shoot time of 1.5 and a target of 20.
		if (this.score > 40) {
			mNumberEnemy = 4;
			mMaxTimeSpawnEnemy = 2.5f;
			mTimeShoot = 1f;
			mPercentTarget = 70;
		} else if (this.score > 30) {
			mNumberEnemy = 4;
			mMaxTimeSpawnEnemy = 2.5f;
			mTimeShoot = 1f;
			mPercentTarget = 40;
		} else if (this.score > 20) {
			mNumberEnemy = 3;
			mMaxTimeSpawnEnemy = 3.5f;
			mTimeShoot = 1f;
			mPercentTarget = 30;
		} else if (this.score > 5) {
			mNumberEnemy = 2;
			mMaxTimeSpawnEnemy = 4f;
			mTimeShoot = 1.5f;
			mPercentTarget = 20;
		}
	}

	public void AddCoin(int coin) {
		this.coin += coin;
		this.coinInRound += coin;
		UIManager.Instance.panelInGame.SetCoin (this.coinInRound);
		// The coin total is saved on every change, not only at the end of a round.
		PlayerPrefs.SetInt (GameConfig.TextCoin, this.coin);
		UIManager.Instance.panelShop.SetCoin ();
	}

	public void RestoreMagicPos(GameObject position) {
		arrayPositionMagic.Add (position);
		arrPosMagicUse.Remove (position);
	}

	public void SetArrowType(TYPE_ARROW type) {
		mArrowType = type;
		player.SetArrowType (type);
	}

	public void KillMagic () {
		mNumberMagic--;
	}

	/// <summary>
	/// Marks the revive as used, so the next ShowPanelRevive goes to GameOver, then resumes play
	/// with a re-initialized player back at his place.
	/// </summary>
	public void Rivive () {
		mIsRivive = true;
		Instance.gameState = GAME_STATE.PLAYING;
		Instance.player.transform.position = mPosOrgPlayer;
		Instance.player.Init (CHAR_TYPE.PLAYER);
		Instance.player.AddHealth ();
	}
}
