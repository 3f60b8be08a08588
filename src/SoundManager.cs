/*
 * Plays music and sound effects through two audio sources that a single persistent instance owns,
 * looking clips up by type in an inspector-filled table. On startup it applies the saved sound and
 * music settings, setting both to on the first time a player is seen. Because the object survives
 * scene loads, every scene reaches the same sources through Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance
    {
        get { return m_Instance; }
    }
    private static SoundManager m_Instance;
    public Sound[] mClips;
    public AudioSource mMusicSource;
    public AudioSource mSfxSource;
    void Awake()
    {
        // A second copy, such as one in a scene that is loaded later, destroys its own object so
        // that the first instance stays the one in use.
        if(m_Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_Instance = this;
        }
        
        // A "Login" value below 1 counts as a first run: both settings are stored as on before
        // they are read below.
        if(PlayerPrefs.GetInt("Login") < 1)
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Music", 1);
        }
        
        if(PlayerPrefs.GetInt("Sound") >0)
        {
            // Sound effects never play at full volume: "on" maps to 0.5 and "off" maps to 0.
            SetVolum(0.5f);
        }
        else
        {
            SetVolum(0);
        }
        // The stored integer is used directly as the volume, so 1 plays music at full volume and 0
        // mutes it.
        SetMusicVolum(PlayerPrefs.GetInt("Music"));
        DontDestroyOnLoad(this);
    }
    
    public void StopMusic()
    {
        // This pauses rather than stops the music, so ResumeMusic continues from the same
        // position.
        mMusicSource.Pause();
    }
    
    public void ResumeMusic()
    {
        mMusicSource.Play();
    }
    
    public void PlayMusic(SoundType type, bool loop = true)
    {
        AudioClip clip = GetSoundByType(type);
        if (clip == null)
        {
            return;
        }
        mMusicSource.clip = clip;
        mMusicSource.loop = loop;
        mMusicSource.Play();
    }
    
    public void StopSfx()
    {
        mSfxSource.Stop();
    }
    
    public void PlaySfx(SoundType type)
    {
        AudioClip clip = GetSoundByType(type);
        if (clip == null)
        {
            return;
        }
        // PlayOneShot lets several effects overlap on the one source without replacing its clip.
        mSfxSource.PlayOneShot(clip);
    }

    public void PlaySfx(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        mSfxSource.PlayOneShot(clip);
    }
    
    private AudioClip GetSoundByType(SoundType type)
    {
        // This is a linear scan that returns the first entry with a matching type. It returns null
        // when nothing matches, and the callers then skip playback without any error.
        foreach (Sound sound in mClips)
        {
            if (sound.type == type)
            {
                return sound.clip;
            }
        }
        return null;
    }
    
    public void SetVolum(float number)
    {
        mSfxSource.volume = number;
    }
    
    public void SetMusicVolum(float number)
    {
        mMusicSource.volume = number;
    }
}
