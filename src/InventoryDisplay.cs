/*
 * Shows the inventory panel. Activate clears every slot, then adds each inventory item to the
 * slots whose itemNameKey matches it. Select(Slot) shows a non-empty slot's item name, sprite and
 * use button. Use acts on the selected slot and, once its item is empty, removes it from the
 * inventory and resets the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryDisplay : MonoBehaviour
{
	public Text itemName;

	public Image itemDisplay;

	public Transform useButton;

	public Inventory inventory;

	public Slot[] slots;

	private Slot selected;

	private AudioSource audioSource;

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		// Localization updates call Select(object), which refreshes the selected item's text.
		EventSystem.EventManager.Instance.AddListener(EventSystem.TYPES.LOCALIZATION_UPDATE_FIELDS, Select);
	}

	private void Start()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-reads the selected item's name in the current language, then re-applies the selection.
	/// </summary>
	public void Select(object obj)
	{
		if (selected != null)
		{
			selected.item.UpdateText(obj);
			Select(selected);
		}
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		foreach (Slot slot in slots)
		{
			slot.Clear();
		}
		itemName.text = string.Empty;
		itemDisplay.sprite = null;
		itemDisplay.enabled = false;
		useButton.gameObject.SetActive(false);
		List<ItemBase> items = inventory.GetItems();
		for (int j = 0; j < items.Count; j++)
		{
			if (items[j])
			{
				for (int k = 0; k < slots.Length; k++)
				{
					// An item goes into every slot sharing its key, so one item can fill several
					// slots.
					if (items[j].itemNameKey == slots[k].itemNameKey)
					{
						slots[k].AddItem(items[j]);
					}
				}
			}
		}
		AudioManager.Instance.PlaySFX("inventory_open");
	}

	public void DeActivate()
	{
		gameObject.SetActive(false);
		AudioManager.Instance.PlaySFX("inventory_close");
	}

	public void Use()
	{
		// Requires a selection; the use button is shown only after Select sets one.
		selected.Use();
		if (selected.item.IsEmpty())
		{
			inventory.RemoveItem(selected.item);
			selected.Clear();
			itemName.text = string.Empty;
			itemDisplay.sprite = null;
			itemDisplay.enabled = false;
			useButton.gameObject.SetActive(false);
			selected = null;
		}
	}

	public void Select(Slot slot)
	{
		// Empty slots are ignored, so the previous selection stays.
		if (!slot.IsEmpty())
		{
			if (selected)
			{
				selected.DeSelect();
			}
			selected = slot;
			itemName.text = selected.item.itemName;
			itemDisplay.sprite = selected.item.sprite;
			itemDisplay.enabled = true;
			useButton.gameObject.SetActive(true);
			selected.Select();
		}
	}
}
