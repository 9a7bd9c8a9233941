using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class MovementTests : GameTest
{
    // Job 4: the joystick turns and moves the player, the camera follows, a sprite lower on screen draws in front, a click sends the cat there.
    [Fact]
    public void JoystickMovesThePlayerCameraFollowsSortingFollowsDepthAndTheCatGoesWhereClicked()
    {
        NewGame();
        Transform player = CharacterManager.instance.transform;
        SpriteRenderer body = Find<SpriteRenderer>("Player"), cabinet = Find<SpriteRenderer>("Cabinet");
        Assert.True(body.sortingOrder < cabinet.sortingOrder);      // above the cabinet: behind it

        Run("drag 100 0", "wait 0.5");
        Assert.Equal(1f, CharacterManager.instance.direction.x, 0.001f);
        Assert.True(player.position.x > 0.5f);
        Run("drag 0 -100", "wait 1.5", "release", "wait 1");
        Assert.Equal(-1f, CharacterManager.instance.direction.y, 0.001f);
        Assert.True(player.position.y < -2.5f);
        Assert.True(body.sortingOrder > cabinet.sortingOrder);      // below it now: in front
        Assert.Equal(player.position.x, Camera.main.transform.position.x, 0.1f);
        Assert.Equal(player.position.y, Camera.main.transform.position.y, 0.1f);

        Vector3 spot = Camera.main.WorldToScreenPoint(new Vector3(3, 1, 0));
        Run(Invariant($"click {spot.x} {spot.y}"), "wait 3");
        Assert.True(Vector2.Distance(new Vector2(3, 1), Find<Transform>("Cat").position) < 0.01f);
    }

    // Job 5: the light button switches the flashlight off and on with sounds; the battery drains only while lit; the cone reaches 2 + 3 × battery/100 units, stops at a wall, and a zombie inside it is found.
    [Fact]
    public void FlashlightTogglesDrainsReachesByBatteryStopsAtWallsAndFindsTargets()
    {
        NewGame();
        FieldOfView light = Find<FieldOfView>("Player");
        Mesh cone = Find<MeshFilter>("Flashlight").mesh;
        Stand(5, 0, 1, 0);
        float battery = CharacterManager.instance.batteryLife;
        Run("wait 2");
        Assert.Equal(battery - 2, CharacterManager.instance.batteryLife, 0.1f);
        float reach = 2 + 3 * CharacterManager.instance.batteryLife / 100;
        Assert.Equal(reach, light.currentViewRadius, 0.01f);
        Assert.Equal(reach, cone.vertices.Max(v => v.x), 0.01f);
        Stand(5, 0, 0, 1);
        Assert.Equal(3.25f, cone.vertices.Max(v => v.y), 0.001f);   // the top wall's face

        Run("tap LightButton");
        Assert.Contains("[sound] play torchlight_off", Heard);
        Assert.Null(GameObject.Find("Flashlight"));
        battery = CharacterManager.instance.batteryLife;
        Run("wait 1");
        Assert.Equal(battery, CharacterManager.instance.batteryLife);
        Run("tap LightButton");
        Assert.Contains("[sound] play torchlight_on", Heard);
        Assert.NotNull(GameObject.Find("Flashlight"));

        Stand(28, -10, 0, 1);                                       // the ward zombie 3 units ahead
        Run("wait 0.6");
        Assert.Contains(light.visibleTargets, t => t.parent.name == "WardZombie");
    }

    // Job 6: the faced prop shows its _glow sprite and loses it when turned away; the interact button searches only what is faced; holding the Cabinet searches it through its InteractScript.
    [Fact]
    public void FacedPropGlowsAndIsSearchedByTheButtonOrByHoldingIt()
    {
        NewGame();
        Stand(0, -0.5f, 1, 0);
        Assert.Contains("sprite Cabinet (0.00, -2.00): Props/Cabinet\n", Look());
        Run("tap InteractButton");
        Assert.DoesNotContain("NotificationText", Look());

        Stand(0, -0.5f, 0, -1);
        Assert.Contains("sprite Cabinet (0.00, -2.00): Props/Cabinet_glow\n", Look());
        Run("tap InteractButton");
        Assert.Contains("text NotificationText: Picked up Battery.", Look());
        Run("tap NotificationNext");

        Run("hold Cabinet");
        Assert.Contains("text NotificationText: There is nothing left here.", Look());
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
    }
}
