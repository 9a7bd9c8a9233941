/*
 * Toggles named UI objects listed in the inspector. Lookups compare names in array order and act
 * on the first match only, so duplicate names leave later entries untouched and an unknown key
 * changes nothing. DisableAll and EnableAll act on every entry regardless of name.
 */
using System;
using UnityEngine;

[Serializable]
public struct UIElement
{
    public string name;
    public GameObject element;
}

public class UIManager : SingletonTemplate<UIManager>
{
    public UIElement[] elements;

    public void DisableUI(string key)
    {
        foreach (UIElement element in elements)
        {
            if(element.name == key)
            {
                element.element.SetActive(false);
                return;
            }
        }
    }

    public void EnableUI(string key)
    {
        foreach (UIElement element in elements)
        {
            if (element.name == key)
            {
                element.element.SetActive(true);
                return;
            }
        }
    }

    public void DisableAll()
    {
        foreach (UIElement element in elements)
        {
            element.element.SetActive(false);
        }
    }

    public void EnableAll()
    {
        foreach (UIElement element in elements)
        {
            element.element.SetActive(true);
        }
    }
}
