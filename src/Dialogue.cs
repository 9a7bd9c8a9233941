/*
 * Shows a sequence of messages with a typewriter effect while the game is paused and other UI is
 * disabled. BeginDisplay loads the messages and starts the AnimateText coroutine. Next either
 * completes the current message at once or moves to the next one. After the last message the box
 * hides, the game unpauses and the UI comes back. The coroutine field also marks an animation in
 * progress, since AnimateText clears it when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Dialogue : SingletonTemplate<Dialogue>
{
    public float waitTimePerChar = 0.03f;
    public Text text;
    public string[] messages;
    int index;
    IEnumerator coroutine;

    DisableUI ui;

    protected override void Awake()
    {
        base.Awake();
        ui = GetComponent<DisableUI>();
        coroutine = AnimateText();
        // The box starts hidden until BeginDisplay activates it.
        gameObject.SetActive(false);
    }

    public string GetCurrentText()
    {
        return messages[index];
    }

    public void BeginDisplay(string[] texts)
    {
        messages = texts;
        // Turns literal backslash-n pairs into line breaks; messages shares the caller's array, so
        // that array is edited in place.
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = texts[i].Replace("\\n", "\n");
        }
        GameManager.Instance.Pause();
        text.text = string.Empty;
        gameObject.SetActive(true);
        ui.Disable();
        index = 0;
        // Any running animation is stopped so that two coroutines never write the text at once.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = null;
        text.text = string.Empty;
        coroutine = AnimateText();
        StartCoroutine(coroutine);
    }

    public void BeginDisplay(string singleText)
    {
        messages = new string[] { singleText };
        GameManager.Instance.Pause();
        text.text = string.Empty;
        gameObject.SetActive(true);
        ui.Disable();
        index = 0;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = null;
        text.text = string.Empty;
        coroutine = AnimateText();
        StartCoroutine(coroutine);
    }

    public void Next()
    {
        // Calling Next during an animation finishes the current message instead of skipping past
        // it.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
            text.text = messages[index];
            return;
        }
        index++;
        if (index >= messages.Length)
        {
            gameObject.SetActive(false);
            GameManager.Instance.UnPause();
            ui.Enable();
            return;
        }
        text.text = string.Empty;
        coroutine = AnimateText();
        StartCoroutine(coroutine);
    }


    IEnumerator AnimateText()
    {
        // Runs up to Length inclusive, so the last step shows the whole message: "Hi" shows "",
        // "H", then "Hi", with waitTimePerChar after each step.
        for(int i = 0; i < messages[index].Length + 1; i++)
        {
            text.text = messages[index].Substring(0, i);
            yield return new WaitForSeconds(waitTimePerChar);
        }
        coroutine = null;
    }

}
