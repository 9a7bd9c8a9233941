using UnityEngine;

/// <summary>
/// One playing sound on its own object. It fades in to its volume, fades out before it is removed,
/// and a one-shot sound removes itself when its clip ends.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundObject : MonoBehaviour
{
    private AudioSource source;
    private float targetVolume;
    private float fadeSpeed;
    private bool stopping;

    /// <summary>
    /// A fadeTime of 0 or less starts at full volume.
    /// </summary>
    public void Play(AudioClip clip, float volume, bool loop, float fadeTime)
    {
        source = GetComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        targetVolume = volume;
        if (fadeTime > 0)
        {
            source.volume = 0;
            fadeSpeed = volume / fadeTime;
        }
        else
        {
            source.volume = volume;
        }
        source.Play();
    }

    /// <summary>
    /// Fades to silence over fadeTime, then stops and removes the object. 0 or less stops at once.
    /// A sound that is fading out keeps its fade.
    /// </summary>
    public void Stop(float fadeTime)
    {
        if (stopping)
        {
            return;
        }
        stopping = true;
        if (fadeTime <= 0)
        {
            source.Stop();
            Destroy(gameObject);
            return;
        }
        fadeSpeed = source.volume / fadeTime;
    }

    /// <summary>
    /// Applies at once and ends a fade-in. A sound that is fading out keeps fading.
    /// </summary>
    public void SetVolume(float volume)
    {
        targetVolume = volume;
        if (!stopping)
        {
            source.volume = volume;
        }
    }

    void Update()
    {
        if (stopping)
        {
            source.volume = Mathf.Max(0, source.volume - fadeSpeed * Time.deltaTime);
            if (source.volume <= 0)
            {
                source.Stop();
                Destroy(gameObject);
            }
            return;
        }

        // Fade in
        if (source.volume < targetVolume)
        {
            source.volume = Mathf.Min(targetVolume, source.volume + fadeSpeed * Time.deltaTime);
        }

        // A one-shot is done once its clip has played through.
        if (!source.loop && !source.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
