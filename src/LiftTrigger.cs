/*
 * Opens the lift panel when the character's inventory holds the keyID item, and otherwise shows
 * the localized dialogueKey lines; it glows yellow when highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiftTrigger : InteractableObject
{
	GameObject lift;
	public string dialogueKey;
	public int keyID;

	protected override void Awake()
	{
		base.Awake();
		// transform.Find also reaches inactive children, so LiftUI can be found while hidden.
		lift = GameObject.Find("Canvas").transform.Find("LiftUI").gameObject;
	}

	public override void Interact()
	{
		if(CharacterManager.instance.GetComponent<Inventory>().HasItem(keyID))
		{
			lift.GetComponent<Lift>().Enable();
		}
		else
		{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(dialogueKey));
		}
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
		// Sets the same yellow as Glow; only the _IsGlowable value differs.
		Color color = new Color(255f/255f, 240f/255f, 0f/255f, 255f/255f);
		sRenderer.material.SetColor("_GlowColor", color);
	}

	#endregion
}
