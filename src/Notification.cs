using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Notification : SingletonTemplate<Notification>
{
    public Sprite[] sprites;
    public Image imageObj;
    public Text textObj;

    private Queue<string> messageQueue = new Queue<string>();

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Next()
    {
        // This runs once per dismissal. Play resumes only after the last queued message has been
        // shown.
        if (messageQueue.Count <= 0)
        {
            gameObject.SetActive(false);
            SingletonTemplate<GameManager>.Instance.UnPause();
        }
        else
        {
            textObj.text = messageQueue.Dequeue();
        }
    }

    public void Notify(string message, bool key = false)
    {
        messageQueue.Enqueue(message);
        // The icon follows the latest call, even when its message waits behind the one on screen.
        if(key)
        {
            imageObj.sprite = sprites[1];
        }
        else
        {
            imageObj.sprite = sprites[0];
        }

        // Only the first message opens the panel and pauses play. Later ones just queue.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            SingletonTemplate<GameManager>.Instance.Pause();
            textObj.text = messageQueue.Dequeue();
        }
    }


}
