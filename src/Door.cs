/*
 * A door that, when locked, opens the scene's code-lock panel and links itself to it; otherwise it
 * unlocks at once and sets the game running. Unlocking disables its collider, its sprite if
 * present and the child "Light Hitbox" collider, then sets Interacted, which hides the whole
 * object. The interacted and locked flags are saved and restored through DoorModel. The door glows
 * yellow when highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : InteractableObject
{
	public bool locked;
	GameObject passcode;
     public string doorSFXName;

	protected override void Awake()
	{
		base.Awake();

		// Only locked doors look up the panel, so passcode stays null for one that starts
		// unlocked; transform.Find also reaches inactive children.
		if (locked)
		{
			passcode = GameObject.Find("Canvas").transform.Find("CodelockUI").gameObject;
		}
	}

	public override bool Interacted
	{
		get { return this.interacted; }
		set
		{
			// Hiding the object on true is what removes an opened door, including when a saved
			// true is loaded.
			this.interacted = value;
			this.gameObject.SetActive(!this.interacted);
		}
	}

	public override void Interact()
	{
		if (locked == true)
		{
			// Activating the panel runs CodeLock.OnEnable first; door is assigned right after,
			// before any digit can be entered.
			passcode.SetActive(true);
			passcode.GetComponent<CodeLock>().door = this;
		}
		else
		{
			StartCoroutine(Unlock());
               AudioManager.Instance.PlaySFX(doorSFXName);
			// Sets the game back to running, since InteractScript set it to PAUSE before calling
			// Interact.
			GameManager.Instance.State = GameManager.GameState.RUN;
        }
	}

	public IEnumerator Unlock()
	{
		this.GetComponent<BoxCollider2D>().enabled = false;

		if (this.GetComponent<SpriteRenderer>())
		{
			this.GetComponent<SpriteRenderer>().enabled = false;
		}

		// Requires a child named "Light Hitbox" carrying a BoxCollider2D.
		this.gameObject.transform.Find("Light Hitbox").GetComponent<BoxCollider2D>().enabled = false;

        Debug.Log("Unlocking");
		Interacted = true;
		Debug.Log("Unlocked");
		yield break;
	}

	#region Save & Load

	[System.Serializable]
	public struct DoorModel
	{
		public bool interacted;
		public bool locked;
	}

	public DoorModel SaveModel()
	{
		DoorModel model = new DoorModel();
		model.interacted = interacted;
		model.locked = locked;

		return model;
	}

	public void LoadModel(DoorModel model)
	{
		Interacted = model.interacted;
		locked = model.locked;
	}

	#endregion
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
