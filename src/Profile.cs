/*
 * Keeps the player's settings and progress in one shared instance, caching gems, ad removal,
 * sound, music, best score and credentials in fields. Load fills the fields from PlayerPrefs,
 * using the PlayerPrefsX helper for bools and longs. Setters and AddGem change only the fields, so
 * nothing is stored until Save runs. Best score is the exception: SaveBestScore writes it at once,
 * and GetBestScore reads PlayerPrefs, not the field.
 */
using UnityEngine;

public class Profile : Singleton<Profile>
{
    public const string KEY_LAUNCHED_GAME = "LaunchedGame";
    public const string KEY_GEM = "Gem";
    public const string KEY_REMOVED_ADS = "RemovedAds";
    public const string KEY_SOUND_ON = "SoundOn";
    public const string KEY_MUSIC_ON = "MusicOn";
    public const string KEY_BEST_SCORE = "BestScore";
    public const string KEY_USERNAME = "Username";
    public const string KEY_PASSWORD = "Password";

    private long m_Gem;
    private bool m_IsRemovedAds;
    private int[] m_LevelStars;
    private int m_MaxLevelUnlock;
    private int m_BestScore;
    private string m_Username;
    private string m_Password;

    private bool m_IsSoundOn;
    private bool m_IsMusicOn;
    public int CurrentLevel { get; set; }

    public long Gem
    {
        get
        {
            return m_Gem;
        }
    }

    public bool SoundOn
    {
        get
        {
            return m_IsSoundOn;
        }
        set
        {
            m_IsSoundOn = value;
        }
    }

    public bool MusicOn
    {
        get
        {
            return m_IsMusicOn;
        }
        set
        {
            m_IsMusicOn = value;
        }
    }

    public bool RemoveAds
    {
        get
        {
            return m_IsRemovedAds;
        }
        set
        {
            m_IsRemovedAds = value;
        }
    }

    void Awake()
    {
     
    }

    public void Load()
    {
        Debug.Log("Profile Load");
        bool isInited = PlayerPrefsX.GetBool(KEY_LAUNCHED_GAME);
        m_Gem = PlayerPrefsX.GetLong(KEY_GEM);
        m_IsRemovedAds = PlayerPrefsX.GetBool(KEY_REMOVED_ADS);
        m_IsSoundOn = PlayerPrefsX.GetBool(KEY_SOUND_ON);
        m_IsMusicOn = PlayerPrefsX.GetBool(KEY_MUSIC_ON);
        m_BestScore = PlayerPrefs.GetInt(KEY_BEST_SCORE);
        m_Username = PlayerPrefs.GetString(KEY_USERNAME);
        m_Password = PlayerPrefs.GetString(KEY_PASSWORD);
        if (!isInited)
        {
            // Runs only while the launch flag is unset. It turns sound and music on, sets the flag
            // and saves, so later loads keep the player's own choices.
            m_IsSoundOn = true;
            m_IsMusicOn = true;
            PlayerPrefsX.SetBool(KEY_LAUNCHED_GAME, true);
            Save();
        }
    }

    /// <summary>
    /// Writes music, sound, gems, ad removal and best score, then flushes. Username and password
    /// are not written here; only the key/value overloads can store them.
    /// </summary>
    public void Save()
    {
        Debug.Log("Profile Save");
        PlayerPrefsX.SetBool(KEY_MUSIC_ON, m_IsMusicOn);
        PlayerPrefsX.SetBool(KEY_SOUND_ON, m_IsSoundOn);
        PlayerPrefsX.SetLong(KEY_GEM, m_Gem);
        PlayerPrefsX.SetBool(KEY_REMOVED_ADS, m_IsRemovedAds);
        PlayerPrefs.SetInt(KEY_BEST_SCORE, m_BestScore);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes any key and flushes at once, but leaves the cached fields untouched. So a later
    /// Save() can overwrite KEY_BEST_SCORE with the old m_BestScore.
    /// </summary>
    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public string GetUsername()
    {
        return m_Username;
    }

    public string GetPassword()
    {
        return m_Password;
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(KEY_BEST_SCORE);
    }

    public void SaveBestScore(int score)
    {
        m_BestScore = score;
        PlayerPrefs.SetInt(KEY_BEST_SCORE, score);
        PlayerPrefs.Save();
    }

    public void AddGem(int value)
    {
        // Changes only the cached total, and a negative value subtracts. Call Save() to persist
        // it.
        m_Gem += value;
    }
}
