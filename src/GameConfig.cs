/*
 * Holds the game's shared constants: timings, spawn limits and layer numbers. It also holds the
 * strings used as pool prefab names, animator state names, tag names, save keys and on-screen
 * text. Other classes read these directly, and nothing here runs.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour {
	public const float timePlay = 180;                    // time play game default
	public const float health = 2;                        // health of character

	/******** CONDITIONING ***************/
	public static Vector3 rotEnemy = new Vector3(0, 0, 90);
	public static Vector3 rotPlayer = Vector3.zero;
	public static Vector3 forceExplosion = new Vector3 (10, 10, 0);
	public const float timeEffect = 1f;
	public const float timeFreeze = 5f;


	public const float timeInitStar = 20f;

	public const float arrowStartX = 0.4f;
	public const float timeAIShoot = 4f;

	/// <summary>
	/// Upper bound in seconds for the first enemy spawn interval. GameManager draws each interval
	/// between its minTimeSpawnEnemy and this bound, and lowers the bound as the score rises.
	/// </summary>
	public const float timeInitEnemy = 5f;
	/// <summary>
	/// Archers spawn at an x drawn between these two limits.
	/// </summary>
	public const float limitLeftX = -2f;
	public const float limitRightX = 8f;

	public const float timeHold = 1f;

	/***************TEXT*********************************/
	public const string TEXT_TAG_ARROW = "arrow";

	public const int LayerBody = 8;
	public const int LayerArrow = 10;
	public const int HingeForceBreak = 8000;

	public const string TextScore = "Score : ";
	public const string TextBestScore = "Best : ";
	/// <summary>
	/// Also the PlayerPrefs key under which the coin total is saved.
	/// </summary>
	public const string TextCoin = "Coin";
	public const string TextBuy = "Do You Want To Buy?";
	public const string TextArchers = "Archers";
	/// <summary>
	/// Name of the prefab spawned from the text pool for the floating kill text.
	/// </summary>
	public const string TextKill = "TextCoin";
	public const string TextLand = "Land";
	public const string TextArrow = "Arrow";
	public const string TextArrow2Player = "ArrowTwoPlayer";
	public const string TextTanker = "Tanker";
	public const string TextApple = "Apple";
	public const string TextArmorHead = "ArmorHead";
	public const string TextMagicBall = "MagicBall";
	public const string TextMagic = "Magic";
	/// <summary>
	/// Names of the two pools that prefabs are spawned from.
	/// </summary>
	public const string TextPool = "Pool";
	public const string TextPoolText = "PoolText";
	public const string TextTrap = "Trap";
	public const string TextStar = "Star";
	public const string ArrowSelect1 = "Arrow1";
	public const string ArrowSelect2 = "Arrow2";
	public const string TextAttack = "enemy3_attack";
	public const string TextAnimIdle = "enemy3_idle";
	public const string TextEffExplosion = "ExplosionMagicBall";
	public const string TextArmorUse = "ArmorUse";
	public const string TextSkinUse = "SkinUse";
	public const string TextBowUse = "Bow";
	/// <summary>
	/// Animator state names that CharRun plays.
	/// </summary>
	public const string TextAnimRun = "enemy2_run";
	public const string TextAnimAttack = "enemy2_attack";
	public const string TextAnimWalk = "enemy2_walk";
	public const string TextAnimFreeze = "enemy2_freeze";
	public const string TextRecovery = "PlayerRecover";
	public const string TextGetItem = "GetItem";

	public const string TextSound = "Sound";
	public const string TextMusic = "Music";

	/// <summary>
	/// PlayerPrefs key that stays 0 until the first launch has seeded the default items.
	/// </summary>
	public const string TextFirstTime = "Login";

	public const string TextPurchaseFail = "PURCHASE FAILED ! YOU CAN TRY THIS AGAIN !";
	public const string TextNotEnoughCoin = "NOT ENOUGH COIN";
	public const string TextPurchaseSuccess = "PURCHASE SUCCESS";
	public const string TextNoADS = "NoADS";
	public const string TextCheckADS = "CheckAds";

	public const string IOS_DEVELOPER = "YOUR_IOS_DEVELOPER_ID";
	public const string ANDROID_DEVELOPER = "ExampleStudio";

	// In app with google play
	public const string PRODUCT_ID_IOS = "YOUR_IOS_APP_ID";
	public const string PRODUCT_ID_ANDROID = "com.examplestudio.archersfunny";
	public const string PRODUCT_ID_NO_ADS = "removeads";

	public const string FACEBOOK_LINK = "https://www.facebook.com/ExampleStudio";
	public const string TWITTER_LINK = "https://twitter.com/";
}
