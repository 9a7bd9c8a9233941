/*
 * Builds and shows a scrollable log sheet for five levels. Activate plays a sound, shows the
 * panel, asks LogManager for each level's items, turns each item into rich text through AddText,
 * caches one string per level and then shows level 0. GetLevelText switches between the cached
 * strings, and Close hides the panel. Start hides the panel, so Activate must run before
 * GetLevelText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LogUI : SingletonTemplate<LogUI>
{
    /// <summary>
    /// Holds one cached string per level and is rebuilt on every Activate. A level with no items
    /// stays null.
    /// </summary>
    private string[] logText; 
    [SerializeField]
    private Text uiText;
    [SerializeField]
    private Scrollbar scrollbar;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        scrollbar.size = 0;
    }

    public void Activate()
    {
        AudioManager.Instance.PlaySFX("logsheet_open");
        gameObject.SetActive(true);
        logText = new string[5];

        // The loop index runs 0 to 4 while the requested levels run 1 to 5, so logText[2] holds
        // level 3.
        for (int i = 0; i < 5; ++i)
        {
            LogItem[] textSet = LogManager.Instance.GetLoggedLevels(i + 1);
            foreach(var t in textSet)
            {
                logText[i] += AddText(t.subjectKey, t.locationKey, t.logKey);
            }
        }
        
        GetLevelText(0);
    }

    public void GetLevelText(int level)
    {
        // Only levels 0 to 4 are valid; other values throw.
        uiText.text = logText[level];
        scrollbar.value = 1;
    }

    public void Close()
    {
        AudioManager.Instance.PlaySFX("logsheet_close");
        uiText.text = string.Empty;
        gameObject.SetActive(false);
    }

    private string AddText(string subject, string location, string body)
    {
        string entry = string.Empty;

        // Subject and location use only the first localized string, while the body joins all of
        // them with spaces.
        entry += string.Format(@"<size=70>{0}</size>" + "\n", LocalizeManager.Instance.GetLocalizeText(subject)[0]);
        entry += string.Format(@"<color=#868585><size=40>{0}</size></color>" + "\n\n", LocalizeManager.Instance.GetLocalizeText(location)[0]);
        entry += "<size=35>";

        var bodytext = LocalizeManager.Instance.GetLocalizeText(body);

        foreach (var item in bodytext)
        {
            // Turns the two-character sequence backslash-n from the localized data into a real
            // line break.
            string fixText = item.Replace(@"\n", "\n");
            entry += fixText + " ";
        }

        entry += "</size>";

        entry += "\n\n\n\n\n";

        return entry;
    }

}
