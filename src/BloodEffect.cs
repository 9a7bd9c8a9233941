/*
 * Drives a full-screen blood overlay from the character's health. Damage and heal events both call
 * UpdateEffect, which picks one of three sprites and an ambient sound by health band and starts an
 * alpha-pulsing coroutine while health is below 100. At 100 or more, the sound stops, pulsing
 * stops and the GameObject is deactivated. Start registers the listeners before deactivating the
 * object, so the handlers stay registered while it is hidden and can turn it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EventSystem;

[RequireComponent(typeof(Image))]
public class BloodEffect : MonoBehaviour
{
    // Contain 3 effect types: hurt, near-death, and dead
    public Sprite[] effects;
    private Image image;
    private AudioSource audioSource;

    public float pulseRate;
    private IEnumerator pulseCoroutine;
    private bool pulsing;
    private SoundObject sound;

     void Awake()
    {
        image = GetComponent<Image>();
        audioSource = GetComponent<AudioSource>();
        // One enumerator is created here and reused, so StartPulsing and StopPulsing always act on
        // the same coroutine object.
        pulseCoroutine = this.Pulse();
    }

    void Start()
    {
        EventManager.Instance.AddListener(TYPES.CHARACTER_DAMAGE, UpdateEffect);
        EventManager.Instance.AddListener(TYPES.CHARACTER_HEAL, UpdateEffect);
        Debug.Log("BloodEffect set object to inactive after initializing.");
        SetInactive();
    }

    private void UpdateEffect(System.Object obj)
    {
        
        // Bands: at or below 0 uses effects[2]; above 0 up to 30 uses effects[1]; above 30 and
        // below 100 uses effects[0]. For example, health 25 selects effects[1] and the near-death
        // ambience.
        if(CharacterManager.instance.healthPoint < 100)
        {
            SetActive();
            StartPulsing();
            // Low hp, character is near death or dead. Play death effect depending on their current hp
            if(CharacterManager.instance.healthPoint <= 0)
            {
                image.sprite = effects[2];
                AudioManager.Instance.StopAmbient(sound);
            }
            else if(CharacterManager.instance.healthPoint <= 30)
            {
                image.sprite = effects[1];
                // The near-death ambience is stopped and started again on every event in this
                // band, so each hit at low health restarts it.
                if(sound)
                {
                    AudioManager.Instance.StopAmbient(sound);
                    sound = null;
                }
                sound = AudioManager.Instance.PlayAmbience("stuart_state_neardeath");
            }
            else
            {
                image.sprite = effects[0];
                // The injured ambience starts once, in place of the near-death one, and keeps
                // playing while health stays in this range.
                if(sound == null || sound.name != "stuart_state_injured")
                {
                    AudioManager.Instance.StopAmbient(sound);
                    sound = AudioManager.Instance.PlayAmbience("stuart_state_injured");
                }
            }
        }
        else
        {
            AudioManager.Instance.StopAmbient(sound);
            sound = null;
            StopPulsing();
            SetInactive();
        }
    }

    private void StartPulsing()
    {
        // The flag keeps repeated damage events from starting the coroutine a second time while it
        // is already running.
        if (!pulsing)
        {
            Debug.Log("BloodEffect: Start pulsing");
            this.StartCoroutine(pulseCoroutine);
            pulsing = true;
        }
    }

    private void StopPulsing()
    {
        Debug.Log("BloodEffect: Stop pulsing");
        StopCoroutine(pulseCoroutine);
        pulsing = false;
    }

    private void SetInactive()
    {
        Debug.Log("BloodEffect: GameObject inactive");
        this.gameObject.SetActive(false);
    }

    private void SetActive()
    {
        Debug.Log("BloodEffect: Active");
        this.gameObject.SetActive(true);
    }

    // When character is taking damage, play the effect as a pulsing pattern
    private IEnumerator Pulse()
    {        
        // Alpha starts at 0 and changes by pulseRate per second. It turns downward at 1 and upward
        // at 0 without clamping, so it can step slightly past either end. With pulseRate 2, a fade
        // from 0 to 1 takes about half a second.
        Color color = image.color;
        color.a = 0f;
        image.color = color;
        var flip = 1;

        while (true)
        {
            color = image.color;

            color.a += pulseRate * Time.deltaTime * flip;

            if (color.a >= 1 && flip == 1)
            {
                flip = -flip;
            }
            else if (color.a <= 0 && flip == -1)
            {
                flip = -flip;
            }

            image.color = color;

            yield return new WaitForEndOfFrame();
        }
    }
}
