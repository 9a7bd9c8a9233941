/*
 * Scrolls this panel upward until its anchored position reaches one canvas height below zero, then
 * fades out and loads the main menu once. The speed is set so the travel takes durationInSecond.
 * IncreaseSpeed and OriginalSpeed let input speed the scroll up and restore it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ScrollingTopDown : MonoBehaviour
{

    public float durationInSecond;
    public Fader fade;
    private float speed;

    private Vector3 destination;
    private float distance;
    private bool arrive;
    private bool faded;

    // Start is called before the first frame update
    void Start()
    {
        destination = new Vector3(0f, -GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y, 0f);

        if (durationInSecond <= 0)
        {
            durationInSecond = 1;
        }

        distance = GetComponent<RectTransform>().sizeDelta.y - GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y;
        // Speed assumes the panel travels its height minus the canvas height. For example, a
        // 3000-unit panel on a 1080-unit canvas moves 1920 units, which over 60 s is 32 units per
        // second.
        speed = distance / durationInSecond;

        faded = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<RectTransform>().anchoredPosition.y < destination.y)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.MoveTowards(gameObject.GetComponent<RectTransform>().anchoredPosition, destination, speed * Time.deltaTime);
        }
        else
        {
            arrive = true;
        }

        // faded stops a second coroutine from starting on later frames.
        if (arrive && !faded)
        {
            StartCoroutine(ChangeScene());
            faded = true;
            return;
        }
    }

    // Speed up the scrolling when the user clicks the screen
    public void IncreaseSpeed()
    {
        // Compounds on repeated calls: two calls give 100 times the speed until OriginalSpeed
        // resets it.
        speed *= 10;
        Debug.Log("INCREASE");
    }

    public void OriginalSpeed()
    {
        speed = distance / durationInSecond;
        Debug.Log("ORIGINAL");
    }

    private IEnumerator ChangeScene()
    {
        fade.gameObject.SetActive(true);
        fade.FadeOut();
        yield return new WaitForSeconds(fade.fadeTime + 0.8f);
        SceneManager.LoadScene("MainMenu");
    }
}
