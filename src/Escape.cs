using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Escape : InteractableObject
{
	public int keyID;
	public string escapeDialogueKey;
	public string helicopterNearbyDialogueKey;
	public string emptyDialogueKey;
	Fader fade;
	bool fadeDone;

	protected override void Awake()
	{
		base.Awake();

		this.fade = GameObject.Find("Canvas").transform.Find("Screen Fade").GetComponent<Fader>();
	}

	public override void Interact()
	{
		// Escape is open while the helicopter is there: from helpHour:helpMin until helpMin of the
		// next hour, 23 wrapping to 0. For example, with helpHour 3 and helpMin 20, 3:20 and 4:19
		// pass, 3:19 and 4:20 fail.
		int hour = GameManager.Instance.hours;
		float min = GameManager.Instance.mins;
		int helpHour = GameManager.Instance.helpHour;
		int helpMin = GameManager.Instance.helpMin;

		// Is the heli close enough?
		if (hour == helpHour || hour == (helpHour + 1) % 24)
		{
			// From helpMin in the first hour, before helpMin in the second
			if(hour == helpHour ? min >= helpMin : min < helpMin)
			{
				// Player has the key
				if (CharacterManager.instance.inventory.HasItem(keyID))
				{
					StartCoroutine(EndGame());
				}
                else
                {
                    Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(helicopterNearbyDialogueKey));
                }
				// Return keeps an in-window visit from also showing the empty message.
				return;
			}
		}
        // Heli too far, show empty message
        Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(emptyDialogueKey));
	}

	IEnumerator EndGame()
	{
		// Fade out screen
		fade.FadeOut();
		// Waits for the fade plus 0.8s so the escape dialogue opens on a dark screen.
		yield return new WaitForSeconds(fade.fadeTime + 0.8f);

		Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(escapeDialogueKey));
		// Credits start only after the player has closed the escape dialogue.
		while (Dialogue.Instance.gameObject.activeSelf == true)
		{
			yield return null;
		}

		GameManager.Instance.EndCredits();
	}

	IEnumerator ChangeScene()
	{
		fade.fadeTime = 2f;
		// Fade out screen
		fade.FadeOut();
		GameManager.Instance.Pause();
		yield return new WaitForSeconds(fade.fadeTime + 0.8f);

		fadeDone = true;

		Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(escapeDialogueKey));
	}

	#region Outline

	public override void Glow()
	{
		sRenderer.material.SetFloat("_IsGlowable", 1);
		Color color = new Color(255f/255f, 240f/255f, 0f/255f, 255f/255f);
		sRenderer.material.SetColor("_GlowColor", color);
	}

	public override void Unglow()
	{
		sRenderer.material.SetFloat("_IsGlowable", 0);
		Color color = new Color(0f/255f, 255f/255f, 0f/255f, 0f/255f);
		sRenderer.material.SetColor("_GlowColor", color);
	}

	#endregion
}
