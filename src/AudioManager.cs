/*
 * Plays the game's sound effects and background music from Inspector-assigned AudioSources, and
 * keeps a saved music on/off setting. Awake makes the first instance the shared singleton and
 * reads the saved setting from ObscuredPrefs, defaulting to on. Start then either pauses the
 * AudioListener or enables one random background track. The musicOn flag is checked by the public
 * play methods and is changed only by MusicOnOff, which also saves it and toggles the off icon.
 * Most effects are delayed through coroutines started by name, so coroutine method names and the
 * strings passed to StartCoroutine must match.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AudioManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject, so callers go
    /// through AudioManager.instance.
    /// </summary>
    public static AudioManager instance = null;
    #endregion

    #region AudioSources
    [Header("[AudioSource]")]
    public AudioSource basicAtkMusic;
    public AudioSource coinkMusic;
    /// <summary>
    /// Start and MusicOnOff each enable one entry chosen at random, and turning music off disables
    /// them all. Needs at least one source whenever music is on, because Random.Range(0, 0) returns
    /// 0 and the index would be out of range.
    /// </summary>
    public AudioSource[] backgroundMusic;
    public AudioSource hitMusic;
    public AudioSource skill1Sound;
    public AudioSource skill2Sound;
    public AudioSource gameoverSound;
    public AudioSource victorySound;
    public AudioSource dashSound;
    public AudioSource BtnClickSound;
    public AudioSource enemyAttackSound;
    public AudioSource explosionSound;
    public AudioSource loopingEnemyAttackSound;
    public AudioSource successBtnClickSound;
    public AudioSource failBtnClickSound;
    #endregion

    #region Variables
    [Header("[Music Icons]")]
    public bool musicOn;
    public GameObject musicOffIcon;
    #endregion

    private void Awake()
    {
        #region Singleton
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        #endregion

        // A missing key means music has never been toggled, so music starts on.
        if (ObscuredPrefs.HasKey("Music"))
        {
            musicOn = ObscuredPrefs.GetBool("Music");
        }
        else
        {
            musicOn = true;
        }
    }

    void Start()
    {
        // The icon is optional here, but MusicOnOff and MusicIconInitializer use it without a null
        // check.
        if (musicOffIcon != null)
        {
            MusicIconInitializer();
        }

        if (!musicOn)
        {
            for (int i = 0; i < backgroundMusic.Length; i++)
            {
                backgroundMusic[i].enabled = false;
            }
            // Pausing the listener silences every AudioSource in the scene, not only the
            // background tracks.
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;

            int index = Random.Range(0, backgroundMusic.Length);
            backgroundMusic[index].enabled = true;
        }
    }

    #region Music Methods
    public void BasicAtkMusicOn()
    {
        if (!musicOn) { return; }

        // The string form of StartCoroutine finds the method by name at run time, so renaming
        // BasicAtkMusicDelay without changing this string silences the sound with no compile
        // error; 0.4f is passed in as delayTime.
        StartCoroutine("BasicAtkMusicDelay", 0.4f);
    }

    public void CoinMusicOn()
    {
        if (!musicOn) { return; }

        StartCoroutine("CoinMusicDelay", 0.2f);
    }

    public void EnemeyAttackMusicOn(float delayTime)
    {
        if (!musicOn) { return; }

        StartCoroutine("EnemyAttackSound", delayTime);
    }

    public void SoundActivate(string soundName)
    {
        if (!musicOn) { return; }

        // Each name maps to its own delay, e.g. "skill2sound" waits 0.4 s before skill2Sound
        // plays; unknown names fall to the default case and play nothing.
        switch (soundName)
        {
            case "skill1sound":
                StartCoroutine(MusicDelay(0.35f, "skill1sound"));
                break;
            case "skill2sound":
                StartCoroutine(MusicDelay(0.4f, "skill2sound"));
                break;
            case "dashsound":
                StartCoroutine(MusicDelay(0.2f, "dashsound"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Has no musicOn check of its own and relies on SoundActivate for it, so a direct caller plays
    /// the sound whatever the setting.
    /// </summary>
    public IEnumerator MusicDelay(float delayTime, string soundName)
    {
        yield return new WaitForSeconds(delayTime);

        switch (soundName)
        {
            case "skill1sound":
                skill1Sound.Play();
                break;
            case "skill2sound":
                skill2Sound.Play();
                break;
            case "dashsound":
                dashSound.Play();
                break;
            default:
                break;
        }
    }

    public void GameOverSoundOn()
    {
        if (!musicOn) { return; }

        StartCoroutine("GameOverDelay", 1f);
    }

    public void VictorySoundOn()
    {
        if (!musicOn) { return; }

        StartCoroutine("VictoryDelay", 1f);
    }

    public void HitMusicOn()
    {
        if (!musicOn) { return; }

        StartCoroutine("HitMusic", 0.1f);
    }

    public void ExplosionSound()
    {
        if (!musicOn) { return; }

        explosionSound.Play();
    }

    public void LoopingEnemySound(bool enable)
    {
        // While music is off, neither Play nor Stop runs, so the looping source keeps whatever
        // state it already had.
        if (!musicOn) { return; }

        if (enable)
        {
            loopingEnemyAttackSound.Play();
        }
        else
        {
            loopingEnemyAttackSound.Stop();
        }
    }

    public void SuccessBtnClickSound()
    {
        if (!musicOn) { return; }

        successBtnClickSound.Play();
    }

    public void FailBtnClickSound()
    {
        if (!musicOn) { return; }

        failBtnClickSound.Play();
    }

    public IEnumerator BasicAtkMusicDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        basicAtkMusic.Play();
    }

    public IEnumerator CoinMusicDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        coinkMusic.Play();
    }

    public IEnumerator HitMusic(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        hitMusic.Play();
    }

    public IEnumerator GameOverDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        gameoverSound.Play();
    }

    public IEnumerator VictoryDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        victorySound.Play();
    }

    public IEnumerator EnemyAttackSound(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        enemyAttackSound.Play();
    }
    #endregion

    public void MusicOnOff()
    {
        if (musicOn) // On -> off
        {
            // Set false but save to local data
            musicOn = false;

            musicOffIcon.SetActive(true);
            ObscuredPrefs.SetBool("Music", false);

            // Turn off all audio (AudioListener)
            AudioListener.pause = true;

            // Set backgroundMusic to false (AudioSource) - back up for AudioListener
            for (int i = 0; i < backgroundMusic.Length; i++)
            {
                backgroundMusic[i].enabled = false;
            }

        }
        else  // Off -> On
        {
            // Set true but save to local data
            musicOn = true;

            musicOffIcon.SetActive(false);
            ObscuredPrefs.SetBool("Music", true);

            // Turn on all audio which is on at same state before off has been happened
            AudioListener.pause = false;

            // Only play one background music not all
            int index = Random.Range(0, backgroundMusic.Length);
            backgroundMusic[index].enabled = true;
        }
    }

    #region Extra Methods
    /// <summary>
    /// Shows the off icon exactly when music is off, which is the same state MusicOnOff leaves it
    /// in.
    /// </summary>
    public void MusicIconInitializer()
    {
        if (musicOn)
        {
            musicOffIcon.SetActive(false);
        }
        else
        {
            musicOffIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Runs regardless of musicOn and calls Stop rather than disabling, so the sources stay enabled
    /// and a later Play can restart them.
    /// </summary>
    public void MusicOffAfterVictoryOrGameOver()
    {
        for (int i = 0; i < backgroundMusic.Length; i++)
        {
            backgroundMusic[i].Stop();
        }
    }
    #endregion
}
