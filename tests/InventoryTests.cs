using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>Stands before a prop, searches it and dismisses its pickup notices.</summary>
    void Search(float x, float y, float dy, int notices)
    {
        Stand(x, y, 0, dy);
        Run("tap InteractButton");
        for (int i = 0; i < notices; i++) Run("tap NotificationNext");
    }

    // Job 12: open, a slot per kind with its count, select, use (battery only when low, the note), emptied item leaves, close.
    [Fact]
    public void InventoryShowsSelectsUsesAndDropsEmptiedItems()
    {
        NewGame();
        Search(0, -0.5f, -1, 1);
        Search(4, -0.5f, -1, 1);
        Search(12, -0.5f, -1, 2);
        Run("tap InventoryButton");
        Assert.Equal("2", Find<Slot>("Slot_Battery").count.text);
        Assert.Equal("1", Find<Slot>("Slot_Note").count.text);
        Assert.Equal("1", Find<Slot>("Slot_LiftKey").count.text);
        Assert.True(Find<Slot>("Slot_BloodBag").IsEmpty());

        Run("tap Slot_Note", "tap UseButton", "tap DialogueNext");
        Assert.Contains("text ItemName: Torn Note", Look());
        Assert.Contains("text DialogueText: The note is stained and torn.", Look());
        Run("tap DialogueNext", "tap DialogueNext", "tap DialogueNext");

        Run("tap Slot_Battery", "tap UseButton");
        Assert.Contains("text ItemName: Battery", Look());
        Assert.Equal("2", Find<Slot>("Slot_Battery").count.text);
        Assert.DoesNotContain("consume_battery", Heard);

        Run("wait 26", "tap UseButton");
        Assert.Contains("[sound] play consume_battery", Heard);
        Assert.InRange(CharacterManager.instance.batteryLife, 99f, 100f);
        Assert.Equal("1", Find<Slot>("Slot_Battery").count.text);
        Run("wait 26", "tap UseButton");
        Assert.True(Find<Slot>("Slot_Battery").IsEmpty());
        Assert.DoesNotContain("ItemName", Look());
        Assert.False(CharacterManager.instance.inventory.HasItem(Scenes.BatteryId));
        Assert.Equal("1", Find<Slot>("Slot_Note").count.text);

        Run("tap CloseInventory");
        Assert.DoesNotContain("Slot_Note", Look());
        Assert.Contains("[sound] play inventory_close", Heard);
    }

    // Job 14: pickup notices queue, each with a normal or a key icon; play goes on after the last.
    [Fact]
    public void NotificationsQueueWithIconsAndResumeAfterLast()
    {
        NewGame();
        Search(0, -0.5f, -1, 0);
        Assert.Contains("text NotificationText: Picked up Battery.", Look());
        Assert.Contains("image NotificationIcon: GUI/notice\n", Look());
        Run("tap NotificationNext");
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);

        Search(12, -0.5f, -1, 0);
        Assert.Contains("text NotificationText: Picked up Torn Note.", Look());
        Assert.Contains("image NotificationIcon: GUI/notice\n", Look());
        Run("tap NotificationNext");
        Assert.Contains("text NotificationText: Picked up Lift Key.", Look());
        Assert.Contains("image NotificationIcon: GUI/notice_key", Look());
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Run("tap NotificationNext");
        Assert.DoesNotContain("NotificationText", Look());
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);
    }

    // Job 15: the language buttons change the labels, the item names and the selected item's name.
    [Fact]
    public void LanguageButtonsChangeLabelsAndItemNames()
    {
        NewGame();
        Search(0, -0.5f, -1, 1);
        Run("tap Chinese");
        Assert.Contains("text LightButtonLabel: 手电", Look());
        Assert.Equal("电池", CharacterManager.instance.inventory.items[0].itemName);
        Run("tap InventoryButton", "tap Slot_Battery");
        Assert.Contains("text ItemName: 电池", Look());
        Assert.Contains("text UseButtonLabel: 使用", Look());

        Run("tap English");                                         // with the inventory open
        Assert.Contains("text ItemName: Battery", Look());
        Assert.Contains("text CloseInventoryLabel: Close", Look());
    }

    // Job 16: the log sheet lists the story entries found, a page per level.
    [Fact]
    public void LogSheetShowsFoundStoriesByLevelPage()
    {
        NewGame();
        Run("tap LogButton");
        Assert.DoesNotContain("LogText", Look());
        Run("tap CloseLog");

        Stand(4, 0.5f, 0, 1);
        Run("tap InteractButton");
        for (int i = 0; i < 6; i++) Run("tap DialogueNext");
        Stand(33, 0, 1, 0);
        Run("wait 6.5");
        Assert.Equal("Level2", host.SceneName);
        Stand(28, 0.5f, 0, 1);
        Run("tap InteractButton");
        for (int i = 0; i < 4; i++) Run("tap DialogueNext");

        Run("tap LogButton");
        Assert.Contains("Patient's Diary", Look());
        Assert.Contains("Day 3. The doctors stopped coming.", Look());
        Assert.DoesNotContain("Patient Chart", Look());
        Run("tap LogPage2");
        Assert.Contains("Patient Chart", Look());
        Assert.Contains("Corridor, second floor", Look());
        Assert.DoesNotContain("Patient's Diary", Look());
        Run("tap CloseLog");
        Assert.DoesNotContain("LogPage1", Look());
    }

    // Rule: a second copy of a kept manager, as a scene holding one would bring, is removed; the kept one stays with what it holds.
    [Fact]
    public void SecondCopyOfAManagerIsRemovedAndTheKeptOneStays()
    {
        NewGame();
        LogManager kept = LogManager.Instance;
        kept.Logged("story_bed");
        new UnityEngine.GameObject("LogManager2").AddComponent<LogManager>();
        host.Frame();
        Assert.Same(kept, LogManager.Instance);
        Assert.Equal("story_bed", System.Linq.Enumerable.Single(LogManager.Instance.GetLoggedLevels(1)).logKey);
        Assert.Null(UnityEngine.GameObject.Find("LogManager2"));
    }

    // A battery is used only below its share of a full charge, and refills to replenishAmount.
    [Theory]
    [InlineData(74.9f, true)]
    [InlineData(75f, false)]
    public void BatteryIsUsedOnlyBelowItsShare(float life, bool used)
    {
        NewGame();
        Battery battery = Find<Prop>("Cabinet").itemContained[0].GetComponent<Battery>();
        CharacterManager.instance.batteryLife = life;
        Assert.Equal(used, battery.Use());
        Assert.Equal(used ? 100f : life, CharacterManager.instance.batteryLife);
        Assert.Equal(used ? 0 : 1, battery.stack);
    }

    // A blood bag is spent only when Heal raises health; Heal sets health to the amount.
    [Theory]
    [InlineData(99f, true)]
    [InlineData(100f, false)]
    public void BloodBagIsSpentOnlyWhenItHeals(float health, bool used)
    {
        NewGame();
        Bloodbag bag = Find<Prop>("Desk").itemContained[0].GetComponent<Bloodbag>();
        CharacterManager.instance.healthPoint = health;
        Assert.Equal(used, bag.Use());
        Assert.Equal(100f, CharacterManager.instance.healthPoint);
        Assert.Equal(used ? 0 : 1, bag.stack);
        Assert.Equal(used, Heard.Contains("consume_bloodbag"));
    }

    // Notices queue behind the one shown; Next shows them in order and play resumes after the last.
    [Fact]
    public void NotifyQueuesAndNextResumesOnlyAfterLast()
    {
        NewGame();
        Notification notice = Notification.Instance;
        notice.Notify("one");
        notice.Notify("two", true);
        notice.Notify("three");
        Assert.Equal("one", notice.textObj.text);
        foreach (string next in new[] { "two", "three" })
        {
            Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
            notice.Next();
            Assert.Equal(next, notice.textObj.text);
        }
        notice.Next();
        Assert.False(notice.gameObject.activeSelf);
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);

        notice.Notify("four", true);
        Assert.Equal("four", notice.textObj.text);
        Assert.Equal("GUI/notice_key", notice.imageObj.sprite.name);
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
    }
}
