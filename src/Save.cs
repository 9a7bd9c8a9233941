/*
 * Saves and loads the game through three binary slot files named save0.dat to save2.dat in the
 * persistent data path. Awake deserializes every existing slot into the static saveDatas list and
 * points currentSaveCount at the slot after the most recently written one, wrapping to 0. SaveGame
 * fills a fresh SaveData from the character and the GameManager, writes it to that slot, flags the
 * save in PlayerPrefs and closes the panel.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;

public class Save : MonoBehaviour
{
    /// <summary>
    /// Slot the next SaveGame writes to; it is only set in Awake, so several saves within one scene
    /// go to the same file.
    /// </summary>
    private static int currentSaveCount = 0;
    /// <summary>
    /// Index chosen by Select, kept static so it survives this component being reloaded.
    /// </summary>
    public static int selectedSaveData = 0;
    private int maxSaveCount = 3;
    /// <summary>
    /// Holds loaded saves in slot order, but only for files that exist, so with slot 0 missing the
    /// data of slot 1 sits at index 0.
    /// </summary>
    public static List<SaveData> saveDatas = new List<SaveData>();

    void Awake()
    {
        saveDatas.Clear();
        bool hasSaved = false;
        DateTime prevDate = DateTime.MinValue;
        for (int i = 0; i < maxSaveCount; i++)
        {
            if (File.Exists(Application.persistentDataPath + "/save" + i + ".dat"))
            {
                hasSaved = true;
                // The strict comparison means on equal write times the lower slot wins. Example:
                // if slot 1 is newest, currentSaveCount becomes 2; if slot 2 is newest, it wraps
                // to 0.
                if (File.GetLastWriteTime(Application.persistentDataPath + "/save" + i + ".dat").CompareTo(prevDate) > 0)
                {
                    prevDate = File.GetLastWriteTime(Application.persistentDataPath + "/save" + i + ".dat");
                    currentSaveCount = (i + 1) >= maxSaveCount ? 0 : i + 1;
                }
                BinaryFormatter bf = new BinaryFormatter();
                // The binder rejects any type outside its allow list, so a file holding other
                // types throws instead of loading.
                bf.Binder = new SaveDataBinder();
                using (FileStream file = File.Open(Application.persistentDataPath + "/save" + i + ".dat", FileMode.Open))
                    saveDatas.Add((SaveData)bf.Deserialize(file));
            }
        }
        // With no slot files at all the "SAVE" preference is cleared to 0.
        if(!hasSaved)
            PlayerPrefs.SetInt("SAVE", 0);
    }

    public void Select(int selected)
    {
        selectedSaveData = selected;
    }

    public void Toggle()
    {
        GetComponent<DisableUI>().Disable();
    }

    public void SaveGame()
    {
        // Every PlayerPrefs key is wiped before saving, so only the "SAVE" flag set below remains
        // afterwards.
        PlayerPrefs.DeleteAll();
        SaveData saveData = new SaveData();
        SaveCharacter(saveData);
        SaveLevel(saveData);
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file in that slot.
        FileStream file = File.Create(Application.persistentDataPath + "/save" + currentSaveCount + ".dat");
        saveData.lastSavedDate = DateTime.Now;
        bf.Serialize(file, saveData);
        file.Close();
        PlayerPrefs.SetInt("SAVE", 1);
        No();
    }

    private void SaveCharacter(SaveData saveData)
    {
        saveData.playerHealth = CharacterManager.instance.healthPoint;
        saveData.playerBatteryLife = CharacterManager.instance.batteryLife;
        saveData.directionX = CharacterManager.instance.direction.x;
        saveData.directionY = CharacterManager.instance.direction.y;
        saveData.positionX = CharacterManager.instance.transform.position.x;
        saveData.positionY = CharacterManager.instance.transform.position.y;
        saveData.currentLevel = CharacterManager.instance.currentLevel;
        // Empty inventory slots are stored as an empty name and stack 0, keeping both lists the
        // same length and aligned with slot positions.
        CharacterManager.instance.inventory.items.ForEach(item =>
        {
            if (item)
            {
                saveData.inventorySlot.Add(item.itemName);
                saveData.inverntoryStack.Add(item.stack);
            }
            else
            {
                saveData.inventorySlot.Add(string.Empty);
                saveData.inverntoryStack.Add(0);
            }
        });
        Debug.Log(PlayerPrefs.GetFloat("Player Position X"));
        Debug.Log(PlayerPrefs.GetFloat("Player Position Y"));
    }

    private void SaveLevel(SaveData saveData)
    {
        saveData.hour = GameManager.Instance.hours;
        saveData.min = GameManager.Instance.mins;
        saveData.helpHour = GameManager.Instance.helpHour;
        saveData.helpMin = GameManager.Instance.helpMin;
        for (int i = 0; i < GameManager.Instance.keyItems.Length; i++)
        {
            // Each key item is stored as a two-element list of level then ID.
            saveData.keyItems.Add(new List<int>() { GameManager.Instance.keyItems[i].level, GameManager.Instance.keyItems[i].ID });
            Debug.Log(GameManager.Instance.keyItems[i].ID);
        }
        saveData.lockedLevel = GameManager.Instance.locked.level;
        saveData.lockedID = GameManager.Instance.locked.ID;
        saveData.lockedTarget = GameManager.Instance.locked.targetName;
    }

    /// <summary>
    /// Hides this panel and re-enables the DisableUI component's UI; SaveGame calls this once the
    /// file is written.
    /// </summary>
    public void No()
    {
        gameObject.SetActive(false);
        GetComponent<DisableUI>().Enable();
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Exact types only: the check uses HashSet equality, so subclasses or other generic
        /// instantiations are refused.
        /// </summary>
        private static readonly HashSet<Type> allowedTypes = new HashSet<Type>
        {
            typeof(SaveData),
            typeof(DateTime),
            typeof(List<int>),
            typeof(List<string>),
            typeof(List<List<int>>),
            typeof(List<int>[]),
            typeof(int[]),
            typeof(string[])
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !allowedTypes.Contains(type))
                throw new SerializationException("Unexpected type in save file: " + typeName);
            return type;
        }
    }
}
