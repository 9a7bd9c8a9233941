using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameManager;

/// <summary>
/// Interact checks in a fixed order: key item, story text, already emptied, then item pickup.
/// </summary>
public class Prop : InteractableObject
{
	public Sprite[] sprite;
	public Sprite[] glowSprite;
    public List<GameObject> itemContained;
	/// <summary>
	/// variation is 1-based, so sprite and glowSprite need at least variation entries.
	/// </summary>
	public int variation = 1;
    public float spawnChance;
	/// <summary>
	/// -1 means no key item is needed.
	/// </summary>
	public int lockedItemId = -1;
	public string beforeDialogueKey;
	public string afterDialogueKey;
	public string interactDialogueKey;
	public string storyKey;
    protected const string emptyKey = "empty";
    protected const string invFullKey = "invFull";
    protected const string pickUpKey = "pickUp";
    protected const string lockedKey = "locked";

	protected override void Awake()
	{
		base.Awake();
    }

    /// <summary>
    /// A Battery is spawned only when nothing was assigned in the inspector. With spawnChance 0.25,
    /// about one such prop in four gets one, and 0 never spawns.
    /// </summary>
    void Start()
    {
        // Customize spawning chance here
        if(itemContained.Count == 0 && Random.value < spawnChance )
        {
            // Needs a prefab at Resources/Prefabs/Item/Battery.
            GameObject newItem = Instantiate( Resources.Load("Prefabs/Item/Battery") as GameObject );
            newItem.transform.SetParent( this.transform );
            // Add items
            itemContained = new List<GameObject>();
            itemContained.Add(newItem);
        }
    }

    public override void Interact()
    {
		// The locked message's Next unpauses, and the coroutines unpause when they finish.
		GameManager.Instance.Pause();

		// Check if this prop requires specific key item to access
		if(lockedItemId >= 0)
		{
			bool hasKey = false;
			// Player has key?
			foreach (var item in CharacterManager.instance.inventory.items)
			{
				if(item.id == lockedItemId)
				{
					hasKey = true;	
					break;
				}
			}
			// Key item not found; Show locked message
			if(hasKey == false)
			{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(lockedKey));
			return;
			}
		}

		// Check if this prop is a story prop
		if(storyKey != string.Empty)
		{
			StartCoroutine(StoryCoroutine());
			return;
		}

        // Check if prop offered item and is empty
        // Deliever 'empty' or given dialogueKey message instead
        if(interacted == true)
        {
            // It is empty
            if(itemContained == null || itemContained.Count == 0)
            {
				if(interactDialogueKey != string.Empty)
				{
                    string[] texts = LocalizeManager.Instance.GetLocalizeText(interactDialogueKey);

					// Random.Range with ints excludes the upper bound, so any index into texts can
					// be picked.
					Dialogue.Instance.BeginDisplay(texts[Random.Range(0, texts.Length)]);
				}
				else
				{
					Notification.Instance.Notify(LocalizeManager.Instance.GetLocalizeText(emptyKey)[0], false);
				}
				interacted = true;
				return;
            }
        }
		StartCoroutine(ItemCoroutine());
		// The coroutine has already run up to its first yield, and it does not read interacted.
		interacted = true;
    }

	IEnumerator ItemCoroutine()
	{
		// Player has not open and have dialogue for it, unlock before dialogue
		if(beforeDialogueKey != string.Empty)
		{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(beforeDialogueKey));
			while (Dialogue.Instance.gameObject.activeSelf == true)
			{
				yield return null;
			}
		}

		// Get items from it; a copy is walked, so each item taken leaves the list and one that did
		// not fit stays in the prop.
		foreach (var item in itemContained.ToArray())
		{
			var itemComponent = item.GetComponent<ItemBase>();
			if( CharacterManager.instance.inventory.AddItem(itemComponent) )
			{
				Notification.Instance.Notify(string.Format(LocalizeManager.Instance.GetLocalizeText(pickUpKey)[0], itemComponent.itemName), itemComponent.key);
				if(itemComponent.key == true)
				{
					AudioManager.Instance.PlaySFX("pickup_special");
				}
				else
				{
					AudioManager.Instance.PlaySFX("pickup_item");
				}
				itemContained.Remove(item);
			}
			else{
				Notification.Instance.Notify(string.Format(LocalizeManager.Instance.GetLocalizeText(invFullKey)[0], itemComponent.itemName), false);
			}
		}

		// The after-dialogue waits until the pickup notification has closed.
		while (Notification.Instance.gameObject.activeSelf == true)
		{
			yield return null;
		}	

		// Player got item from unlock; Has after dialogue
		if(afterDialogueKey != string.Empty)
		{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(afterDialogueKey));
			while (Dialogue.Instance.gameObject.activeSelf == true)
			{
				yield return null;
			}
		}

		GameManager.Instance.UnPause();
	}

	IEnumerator StoryCoroutine()
	{
		// Player has not open and have dialogue for it, before dialogue
		if(beforeDialogueKey != string.Empty && interacted == false)
		{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(beforeDialogueKey));
			while (Dialogue.Instance.gameObject.activeSelf == true)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// Show story message
		Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(storyKey));
		LogManager.Instance.Logged(storyKey);
		
		while (Dialogue.Instance.gameObject.activeSelf == true)
		{
			yield return new WaitForEndOfFrame();
		}

		// Player got item from unlock; Has after dialogue
		if(afterDialogueKey != string.Empty && interacted == false)
		{
			Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(afterDialogueKey));
			while (Dialogue.Instance.gameObject.activeSelf == true)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		GameManager.Instance.UnPause();
		// Set last so the first-reading checks above still see false.
		interacted = true;
	}

	#region Outline

	public override void Glow()
	{
		// Props without glow sprites keep their sprite.
		if (glowSprite.Length > 0)
		{
			sRenderer.sprite = glowSprite[variation - 1];
		}
	}

	public override void Unglow()
	{
		if (glowSprite.Length > 0)
		{
			sRenderer.sprite = sprite[variation - 1];
		}
	}

	#endregion

    /// <summary>
    /// Shows the sprite for the current variation. It is also called after loading.
    /// </summary>
    [ExecuteInEditMode]
    public void ChangeDamageLevel()
    {
        SpriteRenderer sRenderer = this.GetComponent<SpriteRenderer>();
        sRenderer.sprite = sprite[variation - 1];
    }

    #region Save & Load

    [System.Serializable]
    public struct PropModel
    {
        public bool interacted;
        public int[] itemContainedIDs;
        public int variation;
    }

   [ExecuteInEditMode]
    public PropModel SaveModel()
    {
        PropModel model = new PropModel();
        
        model.interacted = interacted;
        model.variation = variation;
        // itemContainedIDs stays null for an empty prop, and LoadModel treats null and empty
        // alike.
        if(itemContained != null && itemContained.Count > 0)
        {
            model.itemContainedIDs = new int[itemContained.Count];
            for (int i = 0; i < itemContained.Count; i++)
            {
                model.itemContainedIDs[i] = itemContained[i].GetComponent<ItemBase>().id;
            }
        }
        return model;
    }

    [ExecuteInEditMode]
    public void LoadModel(PropModel model)
    {
        variation = model.variation;

        itemContained = new List<GameObject>();
        // Load item from save file if there is any
        if(model.itemContainedIDs != null && model.itemContainedIDs.Length > 0)
        {
                foreach ( var itemID in model.itemContainedIDs)
                {
                    // Saved ids index PrefabDatabase.items, so that list's order must match the
                    // item ids.
                    GameObject newItem = GameObject.Instantiate( PrefabDatabase.Instance.items[itemID] );
                    itemContained.Add(newItem);
                    newItem.transform.SetParent(this.transform);
                }
        }
        
        // Interacted is set after the variation sprite so subclasses like Drip can replace it in
        // their setter.
        ChangeDamageLevel();
        Interacted = model.interacted;
	}

    #endregion
}
