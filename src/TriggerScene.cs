/*
 * Moves the player to another scene when they enter this trigger. Awake finds the dialogue UI and
 * screen fader by object name, so both must exist in the scene. On entry the UI is disabled and a
 * coroutine saves the level, fades out, waits, destroys the listed objects, repositions the
 * character and asks the GameManager to load sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerScene : MonoBehaviour
{
    public string sceneName;

    public Vector3 characterPos;
    public Vector3 direction;

    public GameObject[] objectsToDestroy;

    private DisableUI ui;
    private Fader fade;

    private void Awake()
    {
        ui = GameObject.Find("Canvas").transform.Find("DialogueUI").GetComponent<DisableUI>();
        ui.Enable();
        fade = GameObject.Find("Screen Fade").GetComponent<Fader>();
    }

    IEnumerator ChangeScene()
    {
        // Saving before the fade captures the level as it stood when the player entered.
        LevelManager.Instance.SaveLevel();
        fade.FadeOut();
        // Realtime wait, so the five seconds pass even if timeScale is zero.
        yield return new WaitForSecondsRealtime(5.0f);
        for (int i = 0; i < objectsToDestroy.Length; i++)
        {
            Destroy(objectsToDestroy[i]);
        }
        CharacterManager.instance.transform.position = characterPos;
        CharacterManager.instance.direction = direction;
        GameManager.Instance.ChangeScene(sceneName);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ui.Disable();
            AudioManager.Instance.PlaySFX("stuart_staircase");
            StartCoroutine(ChangeScene());
        }
    }
}
