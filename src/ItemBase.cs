using System;
using UnityEngine;
using EventSystem;

/// <summary>
/// Base of every inventory item. Items with the same GameObject name stack up to maxStack.
/// </summary>
public abstract class ItemBase : MonoBehaviour, IItem
{
    public int id;
    public string itemName;
    public string itemNameKey;
    public Sprite sprite;
    public int stack;
    public int maxStack;
    /// <summary>
    /// A key item; its pickup gets the special notification and sound.
    /// </summary>
    public bool key;

    [Serializable]
    public struct ItemModel
    {
        public int id;
        public int stack;
    }

    protected virtual void Awake()
    {
        // Items can be picked up before their Start runs (a prop's item spawned this frame), so the
        // name is filled as soon as the object wakes if the texts are already loaded. Start fills
        // it again once every manager is awake. An item that was never active wakes neither, and
        // keeps the itemName it was given.
        if (LocalizeManager.Instance)
        {
            UpdateText(null);
        }
    }

    protected virtual void Start()
    {
        UpdateText(null);
        EventManager.Instance.AddListener(TYPES.LOCALIZATION_UPDATE_FIELDS, UpdateText);
    }

    protected virtual void OnDestroy()
    {
        // The manager may already be gone during shutdown, so it is checked first.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener(TYPES.LOCALIZATION_UPDATE_FIELDS, UpdateText);
        }
    }

    public abstract void PickUp();

    public abstract bool Use();

    /// <summary>
    /// Returns false when the stack is already full.
    /// </summary>
    public bool AddStack()
    {
        if (stack >= maxStack)
        {
            return false;
        }
        stack++;
        return true;
    }

    public bool IsEmpty()
    {
        return stack <= 0;
    }

    /// <summary>
    /// Reloads the name from itemNameKey; also called when the language changes.
    /// </summary>
    public virtual void UpdateText(object obj)
    {
        itemName = LocalizeManager.Instance.GetLocalizeText(itemNameKey)[0];
    }

    #region Save & Load

    public ItemModel SaveModel()
    {
        ItemModel model = new ItemModel();
        model.id = id;
        model.stack = stack;
        return model;
    }

    public void LoadModel(ItemModel model)
    {
        id = model.id;
        stack = model.stack;
    }

    #endregion
}
