using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music, sound effects and clicks on its three sources, at the volumes the options set.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public float musicVolume = 1f;
    public AudioSource music;
    public AudioSource sfx;
    public AudioSource click;
    private Coroutine fade;

    public static AudioManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public void PlayMusic(AudioClip clip)
    {
        PlayMusic(clip, 0);
    }

    /// <summary>
    /// Starts the clip at the sample given, at the music volume; a fade under way stops.
    /// </summary>
    public void PlayMusic(AudioClip clip, int startSample)
    {
        if (fade != null)
        {
            StopCoroutine(fade);
        }
        music.clip = clip;
        music.volume = musicVolume;
        music.Play();
        music.timeSamples = startSample;
    }

    public int GetCurrentTimeSamples()
    {
        return music.timeSamples;
    }

    public void FadeOutMusic(float seconds, float toVolume)
    {
        fade = StartCoroutine(Fade(seconds, toVolume));
    }

    IEnumerator Fade(float seconds, float toVolume)
    {
        float from = music.volume;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            music.volume = from + (toVolume - from) * t / seconds;
            yield return null;
        }
        music.volume = toVolume;
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        sfx.PlayOneShot(clip);
    }

    public void SetVolume(float musicLevel, float sfxLevel, float clickLevel)
    {
        musicVolume = musicLevel;
        music.volume = musicLevel;
        sfx.volume = sfxLevel;
        click.volume = clickLevel;
    }

    public void StopMusicImmediate()
    {
        music.Stop();
    }
}
