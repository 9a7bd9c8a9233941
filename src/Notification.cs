/*
 * Shows queued messages one at a time, each with one of two icons, and keeps the game paused while
 * the panel is up. Notify queues a message, and if the panel is hidden it shows that message at
 * once and pauses. Next shows the next queued pair, or hides the panel and unpauses once the queue
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Notification : SingletonTemplate<Notification>
{
    public Sprite[] sprites;
    public Image imageObj;
    public Text textObj;

    /// <summary>
    /// Both queues are filled and emptied together, so their entries stay paired.
    /// </summary>
    private Queue<string> messageQueue = new Queue<string>();
    private Queue<Sprite> iconQueue = new Queue<Sprite>();

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Next()
    {
        if (messageQueue.Count <= 0)
        {
            gameObject.SetActive(false);
            GameManager.Instance.UnPause();
        }
        else
        {
            textObj.text = messageQueue.Dequeue();
            imageObj.sprite = iconQueue.Dequeue();
        }
    }

    public void Notify(string message, bool key = false)
    {
        messageQueue.Enqueue(message);
        // Each message shows with the icon of its own call.
        iconQueue.Enqueue(key ? sprites[1] : sprites[0]);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            GameManager.Instance.Pause();
            textObj.text = messageQueue.Dequeue();
            imageObj.sprite = iconQueue.Dequeue();
        }
    }


}
