/*
 * Keeps the character's item list. Adding an item whose GameObject name matches one already held
 * stacks onto that entry; otherwise the item joins the list and is reparented under the inventory.
 * Lookups go by name or by id. Saving stores each item's model, and loading destroys current items
 * and rebuilds them from prefabs by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	public int maxSize;
	public List<ItemBase> items;

    [System.Serializable]
    public struct InventoryModel {
        public ItemBase.ItemModel[] items;
    }

    public bool AddItem(ItemBase _item)
	{
		bool pickedItem = false;

		int index;
		if((index =IndexOfItem(_item)) >= 0)
		{
			Debug.Log("HAS ITEM!");
			
			// AddStack's result decides the pick-up; on false the item stays outside the inventory
			// and AddItem returns false.
			if(items[index].AddStack() == true)
			{
				pickedItem = true;
			}
			else
			{
				pickedItem = false;
			}
		}
		else
		{
			Debug.Log("DON'T HAVE ITEM!");
			// A new entry starts at one stack whatever the incoming stack was.
			_item.stack = 1;
			items.Add(_item);
			_item.transform.SetParent(this.transform); 

			pickedItem = true;
		}

		// Pick up sfx or wtv is in this func (depends on item)
		if(pickedItem == true)
		{
			_item.PickUp();
		}

		return pickedItem;
	}

    public void AddItemWithoutSound(ItemBase _item)
	{
		// Unlike AddItem, this matches by reference, ignores AddStack's result and keeps a new
		// item's own stack.
		if(items.Contains(_item))
		{
			// Which item
			int position = items.IndexOf(_item);
			items[position].AddStack();
		}
		else
		{
			items.Add(_item);
		}
		_item.PickUp();
	}

	public List<ItemBase> GetItems()
	{
		return items;
	}

	public void RemoveItem(ItemBase _item)
	{
		items.Remove(_item);
		Destroy(_item.gameObject);
	}

	public bool CheckForItem(ItemBase _item)
	{
		// For use when use item
		if(IndexOfItem(_item) >= 0)
		{
			return true;
		}
		return false;
	}

	public bool HasItem(int id)
	{
		foreach(var item in this.items)
		{
			// Matches by item id, unlike IndexOfItem, which matches by name.
			if(item.id == id)
			{
				return true;
			}
		}
		return false;
	}

    int IndexOfItem(ItemBase _item)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if(items[i].name == _item.name)	
			{
				return i;
			}
		}
		return -1;
	}

	#region Save & Load

	public InventoryModel SaveModel()
	{
		InventoryModel model = new InventoryModel();

		model.items = new ItemBase.ItemModel[items.Count];

		for (int i = 0; i < items.Count; i++)
		{
			model.items[i] = items[i].SaveModel();
		}

		return model;
	}

	public void LoadModel(InventoryModel model)
	{
		// Clear current inventory
		if(items.Count > 0)
		{
			// The list is replaced after the loop rather than emptied inside it, since removing
			// during foreach would throw.
			foreach (var item in items)
			{
				Destroy( item.gameObject );
			}
			items = new List<ItemBase>();
		}

		// Load each item from save file
		foreach (var itemModel in model.items)
		{
			// Each saved id is an index into PrefabDatabase items, so ids must remain valid
			// indexes.
			GameObject newItem = GameObject.Instantiate( PrefabDatabase.Instance.items[itemModel.id] );
			newItem.transform.SetParent(this.transform);
			ItemBase script = newItem.GetComponent<ItemBase>();
			script.LoadModel(itemModel);
			// Loaded items are fresh objects, so the reference check here appends each one as its
			// own entry.
			AddItemWithoutSound(script);
		}
	}

	#endregion
}
