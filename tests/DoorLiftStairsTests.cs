using UnityEngine;
using Xunit;

public class DoorLiftStairsTests : GameTest
{
    bool Open(string panel) => GameObject.Find(panel) != null;

    // Job 8: an open door opens at once; a locked one shows the keypad: a wrong code is refused and the keypad closes after 3 s, the right code opens it.
    [Fact]
    public void OpenDoorOpensAtOnceLockedDoorNeedsTheKeypadCode()
    {
        NewGame();
        Stand(16, 0.5f, 0, 1);                                      // WardDoor
        Run("tap InteractButton");
        Assert.DoesNotContain("sprite WardDoor", Look());
        Assert.Contains("[sound] play door_open", Heard);

        Stand(20, 0.5f, 0, 1);                                      // OfficeDoor, locked
        Run("tap InteractButton");
        Assert.True(Open("CodelockUI"));
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Run("tap Key0", "tap Key0", "tap Key0", "tap Key0");
        Assert.Contains("[sound] play door_keypad_denied", Heard);
        Run("wait 2.8");
        Assert.True(Open("CodelockUI"));
        Run("wait 0.3");
        Assert.False(Open("CodelockUI"));
        Assert.Contains("sprite OfficeDoor", Look());
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);

        Run("tap InteractButton", "tap Key1", "tap Key2", "tap Key3", "tap Key4");
        Assert.Contains("[sound] play door_keypad_accept", Heard);
        Assert.False(Open("CodelockUI"));
        Assert.DoesNotContain("sprite OfficeDoor", Look());
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);
    }

    // Rule: the keypad judges the code only at its last digit (three digits light three lamps, nothing more); the right code unlocks; a wrong one is refused, whether its first or only its last digit is wrong.
    [Theory]
    [InlineData("1234", true)]
    [InlineData("9234", false)]
    [InlineData("1233", false)]
    public void KeypadJudgesTheCodeOnlyAtTheLastDigit(string typed, bool opens)
    {
        NewGame();
        Stand(20, 0.5f, 0, 1);
        Run("tap InteractButton");
        CodeLock keypad = Find<CodeLock>("CodelockUI");
        for (int i = 0; i < 3; i++) keypad.Input(typed[i] - '0');
        Assert.Contains("image CodeDigit3: GUI/keypad_light", Look());
        Assert.DoesNotContain("image CodeDigit4", Look());
        Assert.DoesNotContain("door_keypad", Heard);
        Assert.True(Open("CodelockUI"));

        keypad.Input(typed[3] - '0');
        Assert.Contains(opens ? "[sound] play door_keypad_accept" : "[sound] play door_keypad_denied", Heard);
        Assert.Equal(opens, keypad.unlock);
        Run("wait 3.1");
        Assert.False(Open("CodelockUI"));
        Assert.Equal(opens, !Look().Contains("sprite OfficeDoor"));
    }

    // Job 9: without the lift key a dialogue says so; with it the lift panel opens and a floor button takes the player to that floor at the lift; back down, the level is as it was left.
    [Fact]
    public void LiftNeedsItsKeyThenTakesThePlayerToTheFloor()
    {
        NewGame();
        Stand(16, 0.5f, 0, 1);
        Run("tap InteractButton");                                  // opens WardDoor
        Stand(20, -0.5f, 0, -1);
        Run("tap InteractButton", "tap DialogueNext");
        Assert.Contains("text DialogueText: The lift needs a key.", Look());
        Assert.False(Open("LiftUI"));
        Run("tap DialogueNext");

        Stand(12, -0.5f, 0, -1);                                    // the Shelf holds the key
        Run("tap InteractButton", "tap NotificationNext", "tap NotificationNext");
        Stand(20, -0.5f, 0, -1);
        Run("tap InteractButton");
        Assert.Contains("button Floor2", Look());

        Run("tap Floor2", "wait 2");
        Assert.Equal("Level2", host.SceneName);
        Assert.Contains("sprite Player (20.00, -1.00)", Look());
        Assert.False(Open("LiftUI"));
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);

        Run("wait 1", "tap InteractButton", "tap Floor1", "wait 3");
        Assert.Equal("NewGame", host.SceneName);
        Assert.DoesNotContain("sprite WardDoor", Look());
        Assert.Empty(Find<Prop>("Shelf").itemContained);
    }

    // Job 10: walking onto the stairs at x=33 saves the level, fades and moves the player to Level2 at (31, 0); back down, the level is as it was left.
    [Fact]
    public void StairsSaveTheLevelFadeAndMoveThePlayerBetweenFloors()
    {
        NewGame();
        Stand(16, 0.5f, 0, 1);
        Run("tap InteractButton");                                  // opens WardDoor
        Stand(31, 0, 1, 0);
        Run("drag 100 0", "wait 1", "release");
        Assert.Contains("image Screen Fade: GUI/black", Look());
        Run("wait 6");                                              // and 1 s of fade-in
        Assert.Equal("Level2", host.SceneName);
        Assert.Contains("sprite Player (31.00, 0.00)", Look());

        Run("drag 100 0", "wait 1", "release", "wait 5");
        Assert.Equal("NewGame", host.SceneName);
        Assert.Contains("sprite Player (31.00, 0.00)", Look());
        Assert.DoesNotContain("sprite WardDoor", Look());
        Assert.Contains("sprite OfficeDoor", Look());
    }
}
