using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    /// <summary>Faces the prop at (x, y) from 1.5 units above (dy -1) or below (dy 1), presses Interact and reads what shows.</summary>
    List<string> Search(float x, float y, float dy)
    {
        Stand(x, y - 1.5f * dy, 0, dy);
        Run("tap InteractButton");
        return Read();
    }

    /// <summary>Every notice and dialogue line shown, whole, closing each in turn.</summary>
    List<string> Read()
    {
        var shown = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            if (GameObject.Find("Notification")) { shown.Add(Shown("NotificationText")); Run("tap NotificationNext"); }
            else if (GameObject.Find("DialogueUI")) { Run("tap DialogueNext"); shown.Add(Shown("DialogueText")); Run("tap DialogueNext"); }
            else break;
        }
        return shown;
    }

    string Shown(string label) =>
        Look().Split('\n').First(l => l.StartsWith("text " + label + ": ")).Substring(label.Length + 7);

    static int BatteriesHeld => CharacterManager.instance.inventory.items.Single().stack;

    // Job 7: pickup with a notice, a second copy stacks, a full stack is refused, a key-locked prop says so, a story prop tells and logs its story, an emptied prop says empty or gives one of its lines, the drip gives a blood bag, the crate holds a random battery.
    [Fact]
    public void SearchingPropsGivesItemsAndSaysWhatIsLeft()
    {
        NewGame();
        Assert.Equal(new[] { "Picked up Battery." }, Search(0, -2, -1));                  // Cabinet
        Assert.Contains("[sound] play pickup_item", Heard);
        Assert.Equal(new[] { "Picked up Battery." }, Search(4, -2, -1));                  // Locker
        Assert.Equal(2, BatteriesHeld);
        Assert.Equal(new[] { "You can't carry another Battery." }, Search(8, -2, -1));    // Bin
        Assert.Equal(new[] { "There is nothing left here." }, Search(0, -2, -1));
        Assert.Equal(new[] { "It's locked. Something must open it." }, Search(16, -2, -1)); // Safe

        Assert.Equal(new[] { "Someone left a diary on the bed.", "Day 3. The doctors stopped coming.",
            "At night I hear them walking in the ward. / They don't see, they listen." }, Search(4, 2, 1));
        Assert.Equal("story_bed", LogManager.Instance.GetLoggedLevels(1).Single().logKey);

        Assert.Equal(new[] { "Picked up Torn Note.", "Picked up Lift Key." }, Search(12, -2, -1)); // Shelf
        Assert.Contains("[sound] play pickup_special", Heard);
        Assert.Contains(Search(12, -2, -1).Single(), new[] { "Only dust on the shelf now.", "Empty jars and an old smell." });

        Assert.Contains("sprite Drip (8.00, 2.00): Props/drip_full", Look());
        Assert.Equal(new[] { "Picked up Blood Bag." }, Search(8, 2, 1));
        Assert.Contains("sprite Drip (8.00, 2.00): Props/drip_empty", Look());

        Assert.EndsWith(" Battery.", Search(12, 2, 1).Single());                           // Crate
    }

    // Rule: the key lock is checked first, then the story, then the emptied state, then the pickup (each row lifts one condition); play stays paused until the answer is read.
    [Theory]
    [InlineData(false, true, true, "It's locked. Something must open it.")]
    [InlineData(true, true, true, "A patient chart, the last entry scrawled. | \"Light hurts them. Keep the lights on.\"")]
    [InlineData(true, false, true, "There is nothing left here.")]
    [InlineData(true, false, false, "Picked up Helipad Key.")]
    public void PropChecksKeyThenStoryThenEmptiedThenPickup(bool holdKey, bool story, bool emptied, string expected)
    {
        NewGame();
        if (holdKey) Search(12, -2, -1);                 // the Shelf gives the lift key
        Prop safe = Find<Prop>("Safe");
        if (story) safe.storyKey = "story_chart";
        if (emptied)
        {
            safe.Interacted = true;
            safe.itemContained.Clear();
        }
        safe.Interact();
        Run("wait 1");
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Assert.Equal(expected, string.Join(" | ", Read()));
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);
    }

    // Rule: one short of a full stack the item stacks and the prop empties; at a full stack it is refused, the count stays and the prop keeps its item.
    [Theory]
    [InlineData(1, "Picked up Battery.", "There is nothing left here.")]
    [InlineData(2, "You can't carry another Battery.", "You can't carry another Battery.")]
    public void FullStackIsRefusedAndThePropKeepsItsItem(int held, string first, string again)
    {
        NewGame();
        Search(0, -2, -1);                               // Cabinet
        if (held == 2) Search(4, -2, -1);                // Locker
        Assert.Equal(held, BatteriesHeld);

        Assert.Equal(new[] { first }, Search(8, -2, -1));  // Bin
        Assert.Equal(2, BatteriesHeld);
        Assert.Equal(held == 2, Find<Prop>("Bin").SaveModel().itemContainedIDs?.Single() == Scenes.BatteryId);
        Assert.Equal(new[] { again }, Search(8, -2, -1));
    }

    // Rule: of a prop's items, the one taken leaves it and the one refused stays in it.
    [Fact]
    public void RefusedItemStaysWhenAnotherIsTaken()
    {
        NewGame();
        Search(0, -2, -1);                               // Cabinet
        Search(4, -2, -1);                               // Locker: a full stack of two
        Prop bin = Find<Prop>("Bin");
        bin.itemContained.Add(Find<Prop>("Desk").itemContained[0]);
        Assert.Equal(new[] { "You can't carry another Battery.", "Picked up Blood Bag." }, Search(8, -2, -1));
        Assert.Equal(Scenes.BatteryId, bin.SaveModel().itemContainedIDs.Single());
        Assert.Equal(new[] { "You can't carry another Battery." }, Search(8, -2, -1));
    }
}
