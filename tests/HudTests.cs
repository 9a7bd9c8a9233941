/*
 * Checks the HUD against the player's health and battery. The tests either wound the player by
 * leaving them next to the ward zombie or set the values directly and run frames. They then read
 * the screen listing through Look and the captured sounds through Heard. PortraitState reads the
 * portrait animator's state back out of that listing.
 */
using System.Text.RegularExpressions;
using Xunit;

public class HudTests : GameTest
{
    /// <summary>
    /// Takes a single digit after "State". If the portrait line is missing, the group's Value is
    /// empty and int.Parse throws a FormatException, which fails the test.
    /// </summary>
    int PortraitState => int.Parse(Regex.Match(Look(), @"animator Portrait: State (\d)").Groups[1].Value);

    /// <summary>With the flashlight off, stands by the ward zombie so it comes to hit every 2 s.</summary>
    void MeetWardZombie()
    {
        Run("tap LightButton");
        Stand(28, -4.5f, 0, -1);
    }

    // Job 18: bars by band, blood effect and ambience on damage and heal, low-health overlay, portrait looks.
    [Fact]
    public void HudFollowsDamageAndHealing()
    {
        NewGame();
        Stand(0, 0.5f, 0, 1);
        Run("tap InteractButton", "tap DialogueNext", "tap DialogueNext", "tap NotificationNext");
        Assert.Equal(0, PortraitState);

        MeetWardZombie();
        // The 5-second wait in HitsHurtAndDeathEndsPlay leaves 90 health, so each hit takes 10.
        // Here 30 is lost, which is three hits. At 70 the blood effect and injured loop are
        // already on, but the low-health overlay is not.
        Run("wait 9");
        Assert.Equal(70f, CharacterManager.instance.healthPoint);
        Assert.Contains("image BloodEffect: GUI/blood_hurt", Look());
        Assert.Contains("[sound] play stuart_state_injured (loop)", Heard);
        Assert.DoesNotContain("LowHealth", Look());
        Assert.Equal(1, PortraitState);

        // Eight more seconds at one hit every 2 s is four hits, so 70 falls to 30. That is inside
        // the 1–33 band, which shows health3 and the near-death effects.
        Run("wait 8");
        Assert.Equal(30f, CharacterManager.instance.healthPoint);
        Assert.Contains("image HealthBar: GameAssets/GUI/HP/health3", Look());
        Assert.Contains("image BloodEffect: GUI/blood_neardeath", Look());
        Assert.Contains("[sound] play stuart_state_neardeath (loop)", Heard);
        Assert.Contains("image LowHealth: GUI/low_health", Look());
        Assert.Contains("[sound] play heartbeat (loop)", Heard);
        Assert.Equal(2, PortraitState);

        // Using the blood bag sets health straight to 100, so the bar returns to health1 and both
        // overlays go away.
        Run("tap InventoryButton", "tap Slot_BloodBag", "tap UseButton", "tap CloseInventory");
        Assert.Equal(100f, CharacterManager.instance.healthPoint);
        Assert.Contains("image HealthBar: GameAssets/GUI/HP/health1", Look());
        Assert.DoesNotContain("BloodEffect", Look());
        Assert.DoesNotContain("LowHealth", Look());
        Assert.Equal(1, PortraitState);
        // The near-death loop's stop is only heard some time after healing, so the test waits
        // before checking for it.
        Run("wait 1.2");
        Assert.Contains("[sound] stop stuart_state_neardeath", Heard);
    }

    // Job 22: each hit hurts with a sound; at 0 health the screen fades, game over shows, play stops.
    [Fact]
    public void HitsHurtAndDeathEndsPlay()
    {
        NewGame();
        MeetWardZombie();
        Run("wait 5");
        Assert.Equal(90f, CharacterManager.instance.healthPoint);
        Assert.Contains("[sound] play stuart_hurt1", Heard);

        // Nine more hits of 10 take the remaining 90 health to exactly 0.
        Run("wait 18");
        Assert.Equal(0f, CharacterManager.instance.healthPoint);
        Assert.Contains("[sound] play stuart_dead", Heard);
        Assert.Contains("image Screen Fade: GUI/black", Look());
        Assert.Contains("text GameOverText: You died.", Look());
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        // The clock is captured while play is paused after death. After 3 more seconds it must
        // read the same, which shows time stands still.
        string time = GameManager.Instance.hours + ":" + GameManager.Instance.mins;
        Run("wait 3");
        Assert.Equal(time, GameManager.Instance.hours + ":" + GameManager.Instance.mins);
        Assert.Equal(0f, CharacterManager.instance.healthPoint);
    }

    // Job 29: opening the inventory or the log hides the "Controls" group; closing shows it again.
    [Theory]
    [InlineData("InventoryButton", "CloseInventory")]
    [InlineData("LogButton", "CloseLog")]
    public void PanelsHideAndShowControls(string open, string close)
    {
        NewGame();
        Run("tap " + open);
        Assert.DoesNotContain("button LightButton", Look());
        Assert.DoesNotContain("image JoystickBG", Look());
        // Only the "Controls" group hides; the health bar stays visible with a panel open.
        Assert.Contains("image HealthBar", Look());
        Run("tap " + close);
        Assert.Contains("button LightButton", Look());
        Assert.Contains("image JoystickBG", Look());
    }

    // Bars pick their sprite by band (health 3 bands of 33, battery 4 of 25); the low-health
    // overlay shows in health band 0 and 1.
    [Theory]
    [InlineData(0f, "health4", "battery5", true)]
    [InlineData(1f, "health3", "battery4", true)]
    [InlineData(33f, "health3", "battery3", true)]
    [InlineData(34f, "health2", "battery3", false)]
    [InlineData(100f, "health1", "battery1", false)]
    public void BarsPickSpriteByBand(float value, string health, string battery, bool overlay)
    {
        NewGame();
        Run("tap LightButton");
        CharacterManager.instance.healthPoint = value;
        CharacterManager.instance.batteryLife = value;
        host.Frame();
        host.Frame();
        // The trailing "\n" demands the exact sprite name, so a longer name that starts the same
        // way does not match.
        Assert.Contains("image HealthBar: GameAssets/GUI/HP/" + health + "\n", Look());
        Assert.Contains("image BatteryBar: GameAssets/GUI/Battery/" + battery + "\n", Look());
        Assert.Equal(overlay, Look().Contains("image LowHealth"));
    }
}
