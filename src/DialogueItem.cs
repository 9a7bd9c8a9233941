/*
 * Item whose use shows its localized description lines in the dialogue box; UpdateText loads the
 * name and lines, so it must run before Use.
 */
using UnityEngine;

public class DialogueItem : ItemBase
{
    public string descriptionKey;
	protected string[] texts;

	public override void PickUp() { }

	public override bool Use()
	{
		Dialogue.Instance.BeginDisplay(texts);

		return true;
	}

	public override void UpdateText(object obj)
	{
        itemName = LocalizeManager.Instance.GetLocalizeText(itemNameKey)[0];
        texts = LocalizeManager.Instance.GetLocalizeText(descriptionKey);
	}
}
