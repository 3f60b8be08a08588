/*
 * Runs a two-player round. Start calls Init, which resets both players, the scores, the star timer
 * and every trap, then rebuilds the in-game UI and restarts the background music. Each point goes
 * through AddScore, which updates that player's score label, arms a random number of traps the
 * first time either score passes five, and calls Win, which ends the round, once either score
 * reaches ten. While the round is played, Update counts play time and spawns a pooled star every
 * twenty seconds. Only the first instance becomes Instance, and later copies destroy themselves.
 */
using PathologicalGames;
using Plugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TwoPlayerManager : MonoBehaviour
{
    public static TwoPlayerManager Instance => _instance;

    static TwoPlayerManager _instance;

    public static Vector3 screenSize;

    public CharTwoPlayer player1;

    public CharTwoPlayer player2;

    void Awake()
    {
        // The top-right screen corner in world units, taken from the main camera on each Awake.
        screenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    void Start()
    {
        Init();
    }

    public Sprite[] arrSpriteArrow;

    public Skin[] arrSkin;
    public float timePlay = 0;
    public int scorePlayer1;
    public int scorePlayer2;

    public GAME_STATE gameState = GAME_STATE.PLAYING;

    public TrapControl[] arrTrap;

    bool mHaveTrap = false;

    bool mHaveStar = false;

    StarControl mStar;
    void Update()
    {
        if (gameState != GAME_STATE.PLAYING)
        {
            return;
        }
        timePlay += Time.deltaTime;
        // The timer restarts at zero on each spawn, so for example at 20.01 s a star appears and
        // counting begins again from 0.
        if (timePlay > GameConfig.timeInitStar)
        {
            mHaveStar = true;
            timePlay = 0;
            Transform trans = PoolManager.Pools["Pool"].Spawn("Star");
            mStar = trans.GetComponent<StarControl>();
            mStar.Init();
        }

    }
    public void Init()
    {
        gameState = GAME_STATE.PLAYING;
        player1.Init(1);
        player2.Init(2);
        player1.DeActiveImortal();
        player2.DeActiveImortal();
        timePlay = 0;
        scorePlayer1 = 0;
        scorePlayer2 = 0;

        timePlay = 0;
        for (int i = 0; i < arrTrap.Length; i++)
        {
            arrTrap[i].Reset();
        }
        mHaveTrap = false;

        UIManagerTwoPlayer.Instance.InitUIMainGame();
        SoundManager.Instance.StopMusic();
        SoundManager.Instance.PlayMusic(SoundType.bg, true);
    }

    public void AddScore(int playerNum)
    {
        if (playerNum == 1)
        {
            scorePlayer1++;
            UIManagerTwoPlayer.Instance.inGamePanel.SetScore(scorePlayer1, playerNum);
        }
        else
        {
            scorePlayer2++;
            UIManagerTwoPlayer.Instance.inGamePanel.SetScore(scorePlayer2, playerNum);
        }

        // Traps are armed at most once per round, because mHaveTrap stays true until Init clears
        // it along with the traps.
        if (scorePlayer1 > 5 || scorePlayer2 > 5)
        {
            if (!mHaveTrap)
            {
                // Integer Random.Range excludes its upper bound, so numberTrap is 1, 2 or 3, which
                // maps to 3, 5 or 6 traps. arrTrap must therefore hold at least six entries.
                int numberTrap = Random.Range(1, 4);
                if (numberTrap == 1)
                {
                    numberTrap = 3;
                }
                else if (numberTrap == 2)
                {
                    numberTrap = 5;
                }
                else
                {
                    numberTrap = 6;
                }

                for (int i = 0; i < numberTrap; i++)
                {
                    arrTrap[i].Init();
                }
                mHaveTrap = true;
            }
        }
        if (scorePlayer1 >= 10 || scorePlayer2 >= 10)
        {
            Win();
        }
    }

    public void Win()
    {
        gameState = GAME_STATE.WIN;
        UIManagerTwoPlayer.Instance.SetResult();
        UIManagerTwoPlayer.Instance.RateCheck();
        AdmobController.instance.showInterstitial();
    }

}
