using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inventory slot, shown for the items whose itemNameKey matches its own.
/// </summary>
public class Slot : MonoBehaviour
{
    public string itemNameKey;
    public Image icon;
    public Text count;
    public GameObject highlight;
    public ItemBase item;

    public void AddItem(ItemBase newItem)
    {
        item = newItem;
        icon.sprite = item.sprite;
        icon.enabled = true;
        count.text = item.stack.ToString();
    }

    /// <summary>
    /// Also drops the highlight, since an emptied slot is no longer selected.
    /// </summary>
    public void Clear()
    {
        item = null;
        icon.sprite = null;
        icon.enabled = false;
        count.text = string.Empty;
        highlight.SetActive(false);
    }

    public bool IsEmpty()
    {
        return item == null;
    }

    /// <summary>
    /// Returns whether the item was used; the count shows the stack that is left.
    /// </summary>
    public bool Use()
    {
        if (item == null)
        {
            return false;
        }
        bool used = item.Use();
        count.text = item.stack.ToString();
        return used;
    }

    public void Select()
    {
        highlight.SetActive(true);
    }

    public void DeSelect()
    {
        highlight.SetActive(false);
    }
}
