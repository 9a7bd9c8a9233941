/*
 * A prop holding one bloodbag: sprite[0] shows it emptied and sprite[1] full, with matching
 * glowSprite entries for highlighting. Interacting moves the bloodbag into the inventory if it
 * fits, switches to the empty sprite and notifies. Afterwards it only reports that it is empty.
 */
using UnityEngine;

public class Drip : Prop 
{
	public override bool Interacted
	{
		get { return this.interacted; }
		set
		{
			this.interacted = value;
			
			if (interacted)
			{
				this.GetComponent<SpriteRenderer>().sprite = sprite[0];
			}
			else
			{
				this.GetComponent<SpriteRenderer>().sprite = sprite[1];
			}
		}
	}

	#region Outline

	public override void Glow()
	{
		if (interacted)
		{
			sRenderer.sprite = glowSprite[0];
		}
		else
		{
			sRenderer.sprite = glowSprite[1];
		}
	}

	public override void Unglow()
	{
		if (interacted)
		{
			sRenderer.sprite = sprite[0];
		}
		else
		{
			sRenderer.sprite = sprite[1];
		}
	}

	#endregion
	protected override void Awake()
	{
		base.Awake();

		sRenderer = this.GetComponent<SpriteRenderer>();
        // Starts on the full sprite; a later load through the Interacted setter switches to the
        // saved state.
        sRenderer.sprite = sprite[1];
	}

    public override void Interact()
    {
        if (interacted)
        {
            Notification.Instance.Notify(LocalizeManager.Instance.GetLocalizeText(emptyKey)[0], false);
            return;
        }
        else
        {
            // Only the first entry of itemContained is taken, and it must carry a Bloodbag
            // component.
            Bloodbag item = itemContained[0].GetComponent<Bloodbag>();
            if( CharacterManager.instance.inventory.AddItem(item) )
            {   
                sRenderer.sprite = sprite[0];
                // The list is nulled and the field set directly, so the setter's sprite change is
                // skipped; the sprite was already set just above.
                itemContained = null;
                interacted = true;
                Notification.Instance.Notify(string.Format(LocalizeManager.Instance.GetLocalizeText(pickUpKey)[0], item.itemName), false);
                AudioManager.Instance.PlaySFX("pickup_item");
            }
            else{
                // On a full inventory nothing changes, so the next interaction tries again.
                Notification.Instance.Notify(string.Format(LocalizeManager.Instance.GetLocalizeText(invFullKey)[0], item.itemName), false);

            }
        }
    }
}
