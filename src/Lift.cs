/*
 * Lift panel: Enable pauses the game, hides other UI and shows itself, and Disable reverses this.
 * ChangeScene fades out, saves and destroys the level manager, and places the character at
 * position facing direction. It then switches scene, closes the panel and sets the game running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lift : MonoBehaviour
{
	public Fader fade;
	IEnumerator coroutine;
	public Vector3 position;
	public Vector3 direction;
	DisableUI ui;

	void Awake()
	{
		ui = GetComponent<DisableUI>();
	}


	/// <summary>
	/// Closing at Start also unpauses the game and restores the UI.
	/// </summary>
	void Start()
	{
		Disable();
	}

	public void Enable()
	{
		GameManager.Instance.Pause();
		ui.Disable();
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		GameManager.Instance.UnPause();
		ui.Enable();
		gameObject.SetActive(false);
	}

	public void ChangeScene(string sceneName)
	{
		coroutine = ChangeCoroutine(sceneName);
		StartCoroutine(coroutine);
	}

	IEnumerator ChangeCoroutine(string sceneName)
	{
		// Fade out screen
		fade.FadeOut();
		// Waits 0.7 seconds past the fade time, so the screen is dark before the scene changes.
		yield return new WaitForSeconds(fade.fadeTime + 0.7f);

		LevelManager.Instance.SaveLevel();
		Destroy(LevelManager.Instance.gameObject);

		CharacterManager.instance.transform.position = position;
		CharacterManager.instance.direction = direction;
		GameManager.Instance.ChangeScene(sceneName);
		
		Disable();
		GameManager.Instance.State = GameManager.GameState.RUN;
	}
}
