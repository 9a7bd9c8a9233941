/*
 * Plays the attached AudioSource again and again, waiting a random number of seconds between
 * minMaxTime.x and minMaxTime.y before each play.
 */
using UnityEngine;

public class TimeBetweenAudio : MonoBehaviour
{
    public Vector2 minMaxTime;
    float timer;
    AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        InitTimer();
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // The next wait starts when the clip starts, not when it ends.
            InitTimer();
            audioSource.Play();
        }
    }
    void InitTimer()
    {
        timer = Random.Range(minMaxTime.x, minMaxTime.y);
    }
}
