using System.Text.RegularExpressions;
using Xunit;

public class RoomLightTests : GameTest
{
    const string Overlay = "sprite Level1_RoomType1_Light(Clone) (28.00, -7.00): Lights/Level1_RoomType1";

    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    // Job 11: the switch lights its room for 10 s, the ward zombie there hides, then a 5 s cooldown.
    [Fact]
    public void SwitchLightsRoomHidesZombieThenCoolsDown()
    {
        NewGame();
        Stand(28, -0.5f, 0, -1);
        Run("wait 1", "tap InteractButton", "wait 0.2");
        Assert.Contains(Overlay, Look());
        Assert.Contains("[sound] play lightswitch_on", Heard);
        Assert.Equal(NZBehaviour.States.HIDE, Find<NZBehaviour>("WardZombie").activeState);
        Assert.Contains("[sound] play zombie_ward_hide", Heard);

        Run("wait 10.3");
        Assert.DoesNotContain(Overlay, Look());
        Run("tap InteractButton", "wait 0.2");
        Assert.DoesNotContain(Overlay, Look());
        Assert.DoesNotContain("lightswitch_off", Heard);

        Run("wait 5");
        Assert.Contains("[sound] play lightswitch_off", Heard);
        Run("tap InteractButton", "wait 0.2");
        Assert.Contains(Overlay, Look());
        Assert.Equal(3, Count(Heard, "play lightswitch_on"));
    }

    // Rule: a light switched on with no overlay of its own still runs its light time and cooldown, then switches off.
    [Fact]
    public void LightWithNoOverlayStillCoolsDown()
    {
        NewGame();
        Find<RoomLight>("Level1_RoomType1").SetTriggerOn(true);
        Run("wait 15.3");
        Assert.Contains("[sound] play lightswitch_off", Heard);
        Assert.DoesNotContain(Overlay, Look());
    }
}
