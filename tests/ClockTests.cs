using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ClockTests : GameTest
{
    static GameManager Game => GameManager.Instance;

    void SetClock(int hours, float mins, int helpHour, int helpMin)
    {
        Game.hours = hours;
        Game.mins = mins;
        Game.helpHour = helpHour;
        Game.helpMin = helpMin;
    }

    // Job 17: the clock shows HH:MM; in the rescue window the helicopter is heard and, with the
    // heli key at the helipad, the screen fades, the ending dialogue shows, then the credits.
    [Fact]
    public void RescueWithKeyInWindowEndsInCredits()
    {
        NewGame();
        Assert.Matches(@"text Time: 00:\d\d\n", Look());
        Stand(12, -0.5f, 0, -1);
        Run("tap InteractButton", "tap NotificationNext", "tap NotificationNext");
        Stand(16, -0.5f, 0, -1);
        Run("tap InteractButton", "tap NotificationNext");
        Stand(24, -0.5f, 0, -1);

        float wait = (Game.helpHour * 60 + Game.helpMin - Game.hours * 60 - Game.mins) / Game.clockSpeed + 0.2f;
        Run("wait " + wait.ToString(CultureInfo.InvariantCulture));
        Assert.Contains("[sound] play helicopter (loop)", Heard);
        Assert.Contains($"text Time: {Game.helpHour:00}:", Look());

        Run("tap InteractButton");
        Assert.Contains("image Screen Fade: GUI/black", Look());
        Run("wait 2", "tap DialogueNext");
        Assert.Contains("text DialogueText: The helicopter lands and I climb aboard.", Look());
        for (int i = 0; i < 3; i++) Run("tap DialogueNext");
        Run("wait 0.1");
        Assert.Equal("Credits", host.SceneName);
        Assert.Contains("[ad] banner hidden", Heard);
        Assert.Null(GameObject.Find("Master"));
    }

    // Job 17: now and then a creature cries, quieter on deeper levels.
    [Fact]
    public void CreatureCriesWhenItsTimerRunsOut()
    {
        NewGame();
        typeof(GameManager).GetField("bossTimer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Game, 0.5f);
        Run("wait 0.3");
        Assert.DoesNotContain("unknown_cries", Heard);
        Run("wait 0.4");
        Assert.Contains("[sound] play unknown_cries", Heard);
        Assert.Equal(AudioManager.Instance.defaultAmbientVolume, GameObject.Find("unknown_cries").GetComponent<AudioSource>().volume);
    }

    // Job 27: the menu button leaves the game for the main menu, and a new game starts afresh.
    [Fact]
    public void MenuButtonLeavesForMainMenu()
    {
        NewGame();
        Run("wait 2", "tap MenuButton", "wait 3.5");
        Assert.Equal("MainMenu", host.SceneName);
        Assert.Contains("button Play", Look());
        Assert.Contains("[ad] banner hidden", Heard);
        Assert.Contains("[sound] stop ingame", Heard);
        Assert.Null(GameObject.Find("Player"));

        NewGame();
        Assert.Matches(@"text Time: 00:\d\d\n", Look());
    }

    // The helipad answers by the helicopter's window (helpHour:20 until the next hour's :20, also
    // across midnight) and the key.
    [Theory]
    [InlineData(10, 19f, 10, true, "The sky is empty.")]
    [InlineData(10, 20f, 10, false, "The helicopter is circling above!")]
    [InlineData(0, 19f, 23, false, "The helicopter is circling above!")]
    [InlineData(11, 20f, 10, true, "The sky is empty.")]
    public void HelipadSaysWhyNoEscape(int hours, float mins, int helpHour, bool key, string line)
    {
        NewGame();
        if (key) CharacterManager.instance.inventory.AddItem(Find<Prop>("Safe").itemContained[0].GetComponent<ItemBase>());
        SetClock(hours, mins, helpHour, 20);
        Find<Escape>("Helipad").Interact();
        Run("tap DialogueNext");
        Assert.Contains("text DialogueText: " + line, Look());
        Assert.DoesNotContain("Screen Fade", Look());
    }

    // The helicopter is heard from helpHour:helpMin through the next hour, also across midnight;
    // one frame adds one minute.
    [Theory]
    [InlineData(10, 18.5f, 10, 20, false)]
    [InlineData(10, 19.5f, 10, 20, true)]
    [InlineData(11, 18.5f, 10, 20, true)]
    [InlineData(22, 59.5f, 23, 20, false)]
    [InlineData(0, 10f, 23, 20, true)]
    public void HelicopterHeardInRescueWindow(int hours, float mins, int helpHour, int helpMin, bool heard)
    {
        NewGame();
        SetClock(hours, mins, helpHour, helpMin);
        host.Frame();
        Assert.Equal(heard, Heard.Contains("[sound] play helicopter"));
    }

    // At the window's end the helicopter fades away and the next window is set 8 hours later.
    [Theory]
    [InlineData(10, 18)]
    [InlineData(23, 7)]
    public void WindowEndStopsHelicopterAndSetsNext(int helpHour, int nextHour)
    {
        NewGame();
        SetClock((helpHour + 1) % 24, 18.5f, helpHour, 20);
        Run("wait 0.1");
        Assert.Contains("[sound] play helicopter", Heard);
        Run("wait 1.5");
        Assert.Contains("[sound] stop helicopter", Heard);
        Assert.Equal(nextHour, Game.helpHour);
    }
}
