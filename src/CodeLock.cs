/*
 * Keypad panel: enabling it pauses the game, clears the entry, hides the key images and hides
 * other UI. Each Input digit lights the next image. When the entry reaches the code's length, a
 * match unlocks the door that opened the panel. A mismatch plays a denial sound and closes the
 * panel after three seconds. Both exits unpause the game and restore the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CodeLock : MonoBehaviour
{
	public string availableNumbers;
	public int codeLength;
	public string code;
	public string inputCode;
	public bool unlock;
	int index = 0;
	public Image[] key;
	public Door door;
	DisableUI ui;

	void Awake()
	{
		ui = GetComponent<DisableUI>();
	}

	void OnEnable()
	{
		inputCode = string.Empty;
		index = 0;
		GameManager.Instance.Pause();
		for (int i = 0; i < key.Length; i++)
		{
			key[i].enabled = false;
		}
		ui.Disable();
	}

	public void Input(int _number)
	{
		// Digits pressed after the last one, while a wrong code waits to close, are ignored.
		if(inputCode.Length >= code.Length)
		{
			return;
		}
		inputCode += _number;

		// key needs at least code.Length images, since index advances once per accepted digit and
		// resets only on enable.
		key[index++].enabled = true;

		if(inputCode.Length == code.Length)
		{
			if(inputCode.Equals(code))
			{
				unlock = true;
				AudioManager.Instance.PlaySFX("door_keypad_accept");
				// The coroutine is started on the door because this panel is deactivated next,
				// which would stop coroutines it owns.
				door.StartCoroutine(door.Unlock());
				gameObject.SetActive(false);
				GameManager.Instance.UnPause();
				ui.Enable();
			}
			else
			{
				StartCoroutine(Wrong());
			}
		}
	}

	IEnumerator Wrong()
	{
		AudioManager.Instance.PlaySFX("door_keypad_denied");
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
		GameManager.Instance.UnPause();
		ui.Enable();
	}
}
