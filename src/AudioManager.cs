using System.Collections;
using UnityEngine;

/// <summary>
/// Background music and sound effects. Music and sound are muted or not as Prefs saves them.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager instance = null;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource soundSource;

    [SerializeField] AudioClip bgMusicClip;
    [SerializeField] AudioClip btnClip;
    [SerializeField] AudioClip followMeClip;
    [SerializeField] AudioClip attackClip;
    [SerializeField] AudioClip moveOutClip;
    [SerializeField] AudioClip allyDieClip;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Music starts only in the first instance, so it keeps playing across scene loads
            // without restarting.
            DontDestroyOnLoad(gameObject);

            // Reads Prefs, so Prefs must wake first.
            musicSource.mute = !Prefs.Instance.IsMusicOn;
            soundSource.mute = !Prefs.Instance.IsSoundOn;

            musicSource.clip = bgMusicClip;
            musicSource.loop = true;
            musicSource.volume = 1f;
            musicSource.Play();
        }
        else if (instance != this)
        {
            // A duplicate is destroyed before its own music would start.
            Destroy(gameObject);
        }
    }

    public void SetBGMusicVolume(float volume)
    {
        // Volume is not saved. Only the first Awake sets it, to 1.
        musicSource.volume = volume;
    }

    public void EnableMusic(bool enable)
    {
        // The choice is saved before it is applied, so the next launch starts muted or not to
        // match.
        Prefs.Instance.IsMusicOn = enable;
        musicSource.mute = !enable;
    }

    public void EnableSound(bool enable)
    {
        Prefs.Instance.IsSoundOn = enable;
        soundSource.mute = !enable;
    }

    public void PlayBtnSound()
    {
        soundSource.PlayOneShot(btnClip);
    }

    public void PlayFollowMeSound(float delay)
    {
        // Each call starts its own coroutine, so overlapping calls each play.
        StartCoroutine(PlaySoundCo(followMeClip, delay));
    }

    public void PlayAttackSound(float delay)
    {
        StartCoroutine(PlaySoundCo(attackClip, delay));
    }

    public void PlayMoveOutSound(float delay)
    {
        StartCoroutine(PlaySoundCo(moveOutClip, delay));
    }

    public void PlayAllyDieSound(float delay)
    {
        StartCoroutine(PlaySoundCo(allyDieClip, delay));
    }

    IEnumerator PlaySoundCo(AudioClip clip, float delay)
    {
        // Scaled time: a paused game holds the voice back.
        yield return new WaitForSeconds(delay);

        soundSource.PlayOneShot(clip);
    }
}
