using UnityEngine;

/// <summary>
/// Plays clips loaded by name from Resources. Each sound gets its own child object, so sounds
/// survive scene loads together with this manager.
/// </summary>
public class AudioManager : SingletonTemplate<AudioManager>
{
    public float defaultAmbientVolume = 0.5f;

    // Fade used by the ambience overloads without a fade time.
    private const float ambientFadeTime = 1f;

    // The background music playing; one at a time.
    private SoundObject bgm;

    public SoundObject PlaySFX(string name)
    {
        SoundObject sound = CreateSound(name);
        sound.Play(Resources.Load<AudioClip>(name), 1f, false, 0);
        return sound;
    }

    /// <summary>
    /// Fully positional sound placed at position.
    /// </summary>
    public SoundObject PlaySFX3D(string name, Vector3 position, float minDistance, float maxDistance)
    {
        SoundObject sound = CreateSound(name);
        sound.transform.position = position;
        AudioSource source = sound.GetComponent<AudioSource>();
        source.spatialBlend = 1f;
        source.minDistance = minDistance;
        source.maxDistance = maxDistance;
        sound.Play(Resources.Load<AudioClip>(name), 1f, false, 0);
        return sound;
    }

    public SoundObject PlayAmbience(string name)
    {
        return PlayAmbience(name, ambientFadeTime, defaultAmbientVolume);
    }

    public SoundObject PlayAmbience(string name, float fadeTime, float volume)
    {
        SoundObject sound = CreateSound(name);
        sound.Play(Resources.Load<AudioClip>(name), volume, true, fadeTime);
        return sound;
    }

    public void StopAmbient(SoundObject sound)
    {
        StopAmbient(sound, ambientFadeTime);
    }

    /// <summary>
    /// A null or already removed sound is ignored.
    /// </summary>
    public void StopAmbient(SoundObject sound, float fadeTime)
    {
        if (sound)
        {
            sound.Stop(fadeTime);
        }
    }

    /// <summary>
    /// Fades out the music that is playing, then starts this one.
    /// </summary>
    public SoundObject PlayBGM(string name, float fadeTime)
    {
        StopBGM(bgm, fadeTime);
        bgm = CreateSound(name);
        bgm.Play(Resources.Load<AudioClip>(name), 1f, true, fadeTime);
        return bgm;
    }

    public void StopBGM(SoundObject sound, float fadeTime)
    {
        if (sound)
        {
            sound.Stop(fadeTime);
        }
    }

    /// <summary>
    /// A new object named after the clip, under this manager, with an AudioSource and a SoundObject.
    /// </summary>
    private SoundObject CreateSound(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform);
        return go.AddComponent<SoundObject>();
    }
}
