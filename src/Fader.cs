/*
 * Fades a full-screen Image's alpha in or out over fadeTime seconds in a coroutine. Starting
 * either fade stops the one stored in coroutine, so only the latest fade runs. A fade-out that
 * reaches full opacity sets GameManager's fadeToBlack flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public Image fadeImage;
    public float fadeTime;

    IEnumerator coroutine;

    void Awake()
    {

    }

    public void FadeIn()
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = FadeInCoroutine();
        StartCoroutine(coroutine);        
    }

    public void FadeOut()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = FadeOutCoroutine();
        StartCoroutine(coroutine);
    }

    IEnumerator FadeInCoroutine()
    {
        Color newColor = fadeImage.color;
        newColor.a = 1f;
        fadeImage.color = newColor;

        // Alpha changes by 1/fadeTime per second; with fadeTime 2 that is 0.5 per second, so a
        // full fade takes about two seconds.
        float fadeSpeed = 1 / fadeTime;

        while (fadeImage.color.a > 0)
        {          
            newColor.a -= fadeSpeed * Time.deltaTime;
            fadeImage.color = newColor;
            yield return null;
        }

        // The image is disabled once it is transparent, so it is not drawn; FadeOutCoroutine
        // enables it again.
        fadeImage.enabled = false;
    }

    IEnumerator FadeOutCoroutine()
    {
        fadeImage.enabled = true;

        Color newColor = fadeImage.color;
        newColor.a = 0f;
        fadeImage.color = newColor;
     
        float fadeSpeed = 1 / fadeTime;

        while (fadeImage.color.a < 1)
        {          
            newColor.a += fadeSpeed * Time.deltaTime;
            fadeImage.color = newColor;
            yield return null;
        }

        // The flag is set only when a GameManager instance is present.
        if (fadeImage.color.a >= 1 && GameManager.Instance)
        {
            GameManager.Instance.fadeToBlack = true;
        }
    }

}
