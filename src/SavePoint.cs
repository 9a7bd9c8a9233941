/*
 * Save station: interacting pauses the game, writes GameManager's save model to save.dat under the
 * persistent data path, plays a sound and shows a localized notification. The game unpauses once
 * that notification closes. Glow swaps in glowSprite and Unglow restores the sprite captured at
 * Awake.
 */
using System.Collections;
using UnityEngine;

public class SavePoint : InteractableObject
{
    public Sprite glowSprite;
	Sprite originalSprite;

	protected override void Awake()
	{
		base.Awake();

		sRenderer = this.GetComponent<SpriteRenderer>();
		// Captured once at Awake, so Unglow returns to the starting sprite.
		originalSprite = sRenderer.sprite;
	}

	public override void Interact()
	{
		StartCoroutine(InteractCoroutine());
	}

	IEnumerator InteractCoroutine()
	{
        GameManager.Instance.Pause();

        // Save
        string path = System.IO.Path.Combine(Application.persistentDataPath, "save.dat");
        SaveLoadManager.Save(path, GameManager.Instance.SaveModel() );

        AudioManager.Instance.PlaySFX("pickup_special");

		Notification.Instance.Notify(LocalizeManager.Instance.GetLocalizeText("save")[0], false);

        // Checked at each frame end, so the game stays paused until the notification hides itself.
        while (Notification.Instance.gameObject.activeSelf == true)
		{
			yield return new WaitForEndOfFrame();
		}	

		GameManager.Instance.UnPause();
	}

	#region Outline

	public override void Glow()
	{
		sRenderer.sprite = glowSprite;
	}

	public override void Unglow()
	{
		sRenderer.sprite = originalSprite;
	}

	#endregion
}
