/*
 * Pulses the alpha of this object's Image between transparent and opaque while lowHealthFade is
 * set. It also loops the warning sound from Start until health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class LowHealthSpecialEffect : MonoBehaviour
{

    public bool lowHealthFade;
    private bool fadeIn;
    public float fadingSpeed;
    private Color alphaColor;
    public AudioClip soundEffect;
    private AudioSource sfxPlayer;


    // Start is called before the first frame update
    void Start()
    {
        fadeIn = false;
        // Starts opaque with fadeIn false, so the first pass fades out.
        alphaColor.a = 1f;
        sfxPlayer = gameObject.GetComponent<AudioSource>();
        sfxPlayer.loop = true;
        sfxPlayer.clip = soundEffect;
        sfxPlayer.Play();

        // Without a positive speed the alpha would never move. A speed of 1 gives about one second
        // per fade.
        if (fadingSpeed <= 0)
        {
            fadingSpeed = 1.0f;
        }

    }

    // Update is called once per frame
    void Update()
    {

        if(CharacterManager.instance.healthPoint <= 0)
        {
            sfxPlayer.Stop();
        }

        if (lowHealthFade)
        {
            if (fadeIn)
            {

                // The direction flips only after a bound is crossed, so alpha overshoots by one
                // frame's step before turning back.
                if (alphaColor.a >= 1f)
                {
                    fadeIn = false;
                }

                alphaColor.a += fadingSpeed * Time.deltaTime;
                // Keeps the Image's RGB and replaces only its alpha.
                gameObject.GetComponent<Image>().color = new Color(
                    gameObject.GetComponent<Image>().color.r,
                    gameObject.GetComponent<Image>().color.g,
                    gameObject.GetComponent<Image>().color.b,
                    alphaColor.a
                    );


            }
            else if (!fadeIn)
            {

                if (alphaColor.a <= 0f)
                {
                    fadeIn = true;
                }

                alphaColor.a -= fadingSpeed * Time.deltaTime;
                gameObject.GetComponent<Image>().color = new Color(
                    gameObject.GetComponent<Image>().color.r,
                    gameObject.GetComponent<Image>().color.g,
                    gameObject.GetComponent<Image>().color.b,
                    alphaColor.a
                    );

            }

        }
    }
}
