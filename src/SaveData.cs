/*
 * Serializable snapshot of player stats, position, clock, inventory, key items and lock state.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
    public float playerHealth;
    public float playerBatteryLife;
    public float directionX;
    public float directionY;
    public float positionX;
    public float positionY;

    public int currentLevel;

    public int hour;
    public float min;

    public int helpHour;
    public int helpMin;

    public int lockedLevel;
    public int lockedID;

    public DateTime lastSavedDate = DateTime.MinValue;

    /// <summary>
    /// Parallel to inverntoryStack: index i holds the item name and stack of inventory slot i.
    /// </summary>
    public List<string> inventorySlot = new List<string>();
    public List<int> inverntoryStack = new List<int>();

    /// <summary>
    /// Holds five slots that start out null, since the array is created without lists in it.
    /// </summary>
    public List<int>[] levelInfo = new List<int>[5];

    /// <summary>
    /// Each inner list is a level and ID pair, as written by Save.SaveLevel.
    /// </summary>
    public List<List<int>> keyItems = new List<List<int>>();
    public string lockedTarget = string.Empty;
}
