/*
 * Plays this GameObject's AudioSource, fetched in Awake, when PlaySound is called.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {

    AudioSource sound;

    void Awake()
    {
        sound = GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        sound.Play();
    }
}
