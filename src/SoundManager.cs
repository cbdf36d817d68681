using UnityEngine;

/// <summary>
/// The game's two audio sources: one for the music, one for the effects.
/// </summary>
public class SoundManager : UnitySingleton<SoundManager>
{
    public AudioSource music;
    public AudioSource effects;

    void Awake()
    {
        music = gameObject.AddComponent<AudioSource>();
        effects = gameObject.AddComponent<AudioSource>();
    }

    public static void SetVolumeMusic(float volume)
    {
        Instance.music.volume = volume;
    }

    public static void PlaySFX(string path)
    {
        Instance.effects.PlayOneShot(Resources.Load<AudioClip>(path));
    }
}

public static class SoundUtils
{
    public enum effect
    {
        click
    }

    /// <summary>
    /// How loud the music stays under a guide's voice; GuideManager.OnDisable restores it.
    /// </summary>
    const float musicUnderVoice = 0.3f;

    public static void PlaySFX(effect sound)
    {
        SoundManager.PlaySFX("sound/" + sound);
    }

    public static void PlayGuideSFX(string voice)
    {
        SoundManager.SetVolumeMusic(musicUnderVoice);
        SoundManager.PlaySFX("sound/guide/" + voice);
    }
}
