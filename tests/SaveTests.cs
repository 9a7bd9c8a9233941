using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    string DataFile(string name) => Path.Combine(dataPath, name);
    static float Clock => GameManager.Instance.hours * 60 + GameManager.Instance.mins;

    /// <summary>Faces a prop from the spot given, searches it and closes the notice.</summary>
    void Search(float x, float y, float dx, float dy)
    {
        Stand(x, y, dx, dy);
        Run("tap InteractButton", "tap NotificationNext");
    }

    static void WriteForeign(string path, string kind)
    {
        object foreign = kind switch
        {
            "class" => new Version(1, 2),
            "generic" => new List<Version> { new Version(1, 2) },
            _ => new GameManager.GameModel(),
        };
        using FileStream file = File.Create(path);
        new BinaryFormatter().Serialize(file, foreign);
    }

    // Job 23: the save point writes clock, player, inventory counts, log and level; Continue brings them back.
    [Fact]
    public void SavePointWritesTheGameAndContinueRestoresIt()
    {
        NewGame();
        Search(0, -0.5f, 0, -1);
        Search(4, -0.5f, 0, -1);
        Stand(4, 0.5f, 0, 1);
        Run("tap InteractButton");
        for (int i = 0; i < 6; i++) Run("tap DialogueNext");
        Stand(24, 0.5f, 0, 1);
        Run("tap InteractButton");
        Assert.Contains("text NotificationText: Game saved.", Look());
        float saved = Clock;
        Run("tap NotificationNext");
        Assert.True(File.Exists(DataFile("save.dat")));

        Run("tap MenuButton", "wait 1", "tap Continue", "wait 4");
        Assert.Equal("LoadGame", host.SceneName);
        Assert.True(Clock > saved, "clock " + Clock + " not past the saved " + saved);
        Assert.True(CharacterManager.instance.transform.position == new Vector3(24, 0.5f, 0));
        Run("tap InventoryButton");
        Assert.Contains("text Count: 2", Look());
        Run("tap CloseInventory", "tap LogButton");
        Assert.Contains("Day 3. The doctors stopped coming.", Look());
        Run("tap CloseLog");
        Stand(0, -0.5f, 0, -1);
        Run("tap InteractButton");
        Assert.Contains("text NotificationText: There is nothing left here.", Look());

        // The story zone was never entered before the save, so it still shows.
        Run("tap NotificationNext");
        Stand(28.5f, 0, 1, 0);
        Run("drag 100 0", "wait 1", "release");
        Assert.Contains("text DialogueText: A cold", Look());
    }

    // Job 24: a checkpoint is saved on entering the level; after death a finished rewarded ad restarts the level as entered.
    [Fact]
    public void RewardedAdAfterDeathRestartsTheLevelAsEntered()
    {
        NewGame();
        Assert.True(File.Exists(DataFile("checkpoint.dat")));
        Search(0, -0.5f, 0, -1);
        Stand(28.9f, -7, 1, 0);
        Run("wait 24");
        Assert.Contains("text GameOverText: You died.", Look());
        Vector3 at = CharacterManager.instance.transform.position;
        Run("drag 100 0", "wait 1", "release");
        Assert.True(CharacterManager.instance.transform.position == at);  // the fade covers the joystick

        Run("tap WatchAd", "wait 1");
        Assert.Contains("[ad] rewardedVideo played to its end", Heard);
        Assert.DoesNotContain("GameOverText", Look());
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);
        Assert.Equal(100, CharacterManager.instance.healthPoint);
        Assert.True(CharacterManager.instance.transform.position == Vector3.zero);
        Assert.Empty(CharacterManager.instance.inventory.items);
        Stand(0, -0.5f, 0, -1);
        Run("tap InteractButton");
        Assert.Contains("text NotificationText: Picked up Battery.", Look());
    }

    // Job 26: the save panel writes save0.dat; the slot list shows its date, health and battery; missing slots are disabled.
    [Fact]
    public void SaveSlotsWriteAndListDateHealthAndBattery()
    {
        NewGame();
        Run("wait 10", "tap SaveMenuButton");
        Assert.Contains("button SaveSlot1 (disabled)", Look());
        int battery = (int)CharacterManager.instance.batteryLife;
        Run("tap SaveGame");
        Assert.True(File.Exists(DataFile("save0.dat")));
        Assert.DoesNotContain("button SaveGame", Look());

        // A new game builds a new panel, which reads the slots when first shown.
        Run("tap MenuButton", "wait 1", "tap Play", "wait 4", "tap SaveMenuButton");
        string look = Look();
        string slot = look.Split('\n').Single(l => l.StartsWith("text SaveSlot1: ")).Substring(16);
        Assert.EndsWith("   Health: 100%   Battery: " + battery + "%", slot);
        DateTime shown = DateTime.Parse(slot.Substring(0, slot.IndexOf("   Health")));
        DateTime written = File.GetLastWriteTime(DataFile("save0.dat"));
        Assert.InRange(shown, written.AddMinutes(-2), written.AddMinutes(1));
        Assert.Contains("button SaveSlot1\n", look);
        Assert.Contains("button SaveSlot2 (disabled)", look);
        Assert.Contains("button SaveSlot3 (disabled)", look);
    }

    // Rule: SaveLoadManager.Load refuses a file holding a foreign type, on its own or as a generic argument.
    [Theory]
    [InlineData("class")]
    [InlineData("generic")]
    public void LoadRefusesForeignTypes(string kind)
    {
        WriteForeign(DataFile("save.dat"), kind);
        var e = Assert.Throws<SerializationException>(() => SaveLoadManager.Load<GameManager.GameModel>(DataFile("save.dat")));
        Assert.StartsWith("Unexpected type in save file", e.Message);
    }

    // Rule: the save panel's slot reader refuses any type outside its own set, a game type included.
    [Theory]
    [InlineData("class")]
    [InlineData("game model")]
    public void SavePanelRefusesForeignSlotFiles(string kind)
    {
        // Slot 2: reading it points Save's static next-slot counter back at slot 0, as a fresh run has it.
        WriteForeign(DataFile("save2.dat"), kind);
        NewGame();
        var e = Assert.Throws<SerializationException>(() => Run("tap SaveMenuButton"));
        Assert.StartsWith("Unexpected type in save file", e.Message);
    }
}
