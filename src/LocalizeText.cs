/*
 * Shows the first localized string for textName in the attached Text on Start and after each
 * language change, and unregisters its listener when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem;

public class LocalizeText : MonoBehaviour
{
    Text textUI;

    public string textName = null;

    private void Start()
    {
        textUI = GetComponent<Text>();
        EventManager.Instance.AddListener(TYPES.LOCALIZATION_UPDATE_FIELDS, UpdateText);
        UpdateText(null);
    }

    public void UpdateText(object message)
    {
        // textName must exist in the loaded table, because an unknown key returns null.
        textUI.text = LocalizeManager.Instance.GetLocalizeText(textName)[0];
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener(
                TYPES.LOCALIZATION_UPDATE_FIELDS, UpdateText);
        }
    }
}
