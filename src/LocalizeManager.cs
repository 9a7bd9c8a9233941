/*
 * Loads a language's strings XML from Resources into a table that maps each key to a string array,
 * and serves lookups from that table. Awake loads the default language. ChangeLanguage empties the
 * table, reloads it from the new language folder and posts LOCALIZATION_UPDATE_FIELDS so that
 * listening text fields refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LocalizeManager : SingletonTemplate<LocalizeManager>
{
    const string DEFAULT_LANGUAGE_CODE = "en";
    string languageCode = DEFAULT_LANGUAGE_CODE;

    private Dictionary<string, string[]> localizedTexts = new Dictionary<string, string[]>();

    protected override void Awake()
    {
        base.Awake();

        LoadLanguageFile("strings");
    }

    public void ChangeLanguage(string languageCode)
    {
        this.languageCode = languageCode;

        // Clearing first is needed because LoadLanguageFile uses Dictionary.Add, which throws on a
        // key that is already present.
        ClearTranslationList();

        LoadLanguageFile("strings");

        EventSystem.EventManager.Instance.PostNotification(EventSystem.TYPES.LOCALIZATION_UPDATE_FIELDS, languageCode);
    }

    /// <summary>
    /// Returns null for an unknown key instead of throwing.
    /// </summary>
    public string[] GetLocalizeText(string key)
    {
        if (localizedTexts.ContainsKey(key) == false)
        {
            return null;
        }

        return localizedTexts[key];
    }

    public void LoadLanguageFile(string fileName)
    {
        // The path is relative to a Resources folder and has no extension, for example
        // "en/strings" for the default language.
        string filePath = languageCode + "/" + fileName;

        TextAsset textAsset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

        XmlDocument doc = new XmlDocument();
        // With a null resolver, the parser does not fetch external resources such as DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(textAsset.text);

        XmlElement root_ele = doc.DocumentElement;//获取根节点 Localization

        foreach (XmlNode node in root_ele.ChildNodes)//遍历根节点下的子节点 LocItem
        {               
            if (node.Name == "#comment")
                continue;

            string[] value;

            // An element holding only text has one text child, so <X name="a">Hi</X> yields
            // ["Hi"]. An element with several children yields one entry per child.
            if (node.HasChildNodes)//有子节点
            {
                value = new string[node.ChildNodes.Count];

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    value[i] = node.ChildNodes[i].InnerText;
                }
            }
            else
            {
                value = new string[1];
                value[0] = node.InnerText;
            }

            localizedTexts.Add(node.Attributes["name"].Value, value);
        }
    }

    public void ClearTranslationList()
    {
        localizedTexts.Clear();
    }

    public void Debug_PrintLocalizedText()
    {
        foreach (var item in localizedTexts)
        {
            for (int i = 0; i < item.Value.Length; ++i)
            {
                Debug.Log(item.Value[i]);
            }
        }
    }
}
