using UnityEngine;
using Xunit;

public class ZombieTests : GameTest
{
    static Vector2 Pos(string zombie) => GameObject.Find(zombie).transform.position;
    static float Health => CharacterManager.instance.healthPoint;

    static string State(string zombie)
    {
        GameObject go = GameObject.Find(zombie);
        NZBehaviour ward = go.GetComponent<NZBehaviour>();
        if (ward) return ward.activeState.ToString();
        CZBehaviour blind = go.GetComponent<CZBehaviour>();
        if (blind) return blind.activeState.ToString();
        return go.GetComponent<BossBehaviour>().activeState.ToString();
    }

    /// <summary>Stands at the ward's light switch, facing it, and switches the room light on.</summary>
    void LightTheWard()
    {
        Stand(28, -0.5f, 0, -1);
        Run("tap InteractButton");
    }

    // Job 19: the ward zombie turns in place, chases and attacks the player it sees, cowers from the flashlight, hides in a lit room.
    [Fact]
    public void WardZombieTurnsChasesAttacksCowersAndHides()
    {
        NewGame();
        Enemy ward = Find<Enemy>("WardZombie");
        Stand(28, -1, 0, 1);
        Vector2 view = ward.view;
        Run("wait 3");
        Assert.NotEqual(view, ward.view);
        Assert.True(Pos("WardZombie") == new Vector2(28, -7));
        Assert.Contains("[sound] play zombie_ward_idle", Heard);

        view = ward.view;
        Vector2 spot = new Vector2(28, -7) + view * 2.5f;
        Stand(spot.x, spot.y, view.x, view.y);
        Assert.Equal("CHASE", State("WardZombie"));
        Run("wait 4");
        Assert.Equal("ATTACK", State("WardZombie"));
        Assert.Equal(90, Health);
        Assert.Contains("[sound] play zombie_ward_attack", Heard);

        Stand(spot.x, spot.y, -view.x, -view.y);
        Assert.Equal("COWER", State("WardZombie"));
        Assert.Contains("[sound] play zombie_ward_react", Heard);

        LightTheWard();
        Run("wait 0.5");
        Assert.Equal("HIDE", State("WardZombie"));
        Assert.Contains("[sound] play zombie_ward_hide", Heard);
    }

    // Job 20: the blind zombie heads for where the player is, chases, attacks, and hides in a lit room.
    [Fact]
    public void BlindZombieFollowsChasesAttacksAndHides()
    {
        NewGame();
        Vector2 start = Pos("BlindZombie");
        Stand(start.x + 3.3f, start.y, 0, 1);
        Run("wait 2");
        Assert.Equal("IDLE", State("BlindZombie"));
        Assert.True(Pos("BlindZombie").x > start.x);
        Run("wait 2");
        Assert.Equal("CHASE", State("BlindZombie"));
        Run("wait 8");
        Assert.Equal("ATTACK", State("BlindZombie"));
        Assert.Equal(90, Health);
        Assert.Contains("[sound] play zombie_blind_attack", Heard);

        // Set-up: the zombie is put in the ward, which the player then lights.
        Find<NavMeshAgent2D>("BlindZombie").Warp(new Vector2(27, -7));
        LightTheWard();
        Run("wait 0.5");
        Assert.Equal("HIDE", State("BlindZombie"));
    }

    // Job 21: the boss patrols its points, charges the player it sees and hurts on the hit, cowers in the light.
    [Fact]
    public void BossPatrolsChargesHurtsAndCowers()
    {
        NewGame();
        Run("wait 1.5");
        Assert.Equal(-3.5, Pos("Boss").x, 2);
        Run("wait 2");
        Assert.True(Pos("Boss").x > -3.4f);
        Assert.True(Find<Enemy>("Boss").view == Vector2.right);

        Vector2 boss = Pos("Boss");
        Stand(boss.x + 3, boss.y, 1, 0);
        Assert.Equal("RAMP", State("Boss"));
        Run("wait 4.5");
        Assert.Equal(75, Health);
        Assert.Contains("[sound] play zombie_boss_attack", Heard);

        Stand(boss.x + 3, boss.y, -1, 0);
        Assert.Equal("COWER", State("Boss"));
        Assert.Contains("[sound] play zombie_boss_react", Heard);
    }

    // Rule: a zombie sees the player only nearer than its view radius (4) and inside half its view angle (45°).
    [Theory]
    [InlineData(3.9f, 0f, true)]
    [InlineData(4f, 0f, false)]
    [InlineData(3f, 44f, true)]
    [InlineData(3f, 46f, false)]
    public void SeesOnlyWithinRadiusAndAngle(float distance, float degrees, bool seen)
    {
        NewGame();
        float a = degrees * Mathf.Deg2Rad;
        Stand(28 + distance * Mathf.Sin(a), -7 + distance * Mathf.Cos(a), 0, 1);
        Enemy ward = Find<Enemy>("WardZombie");
        ward.view = Vector2.up;
        Assert.Equal(seen, ward.WithinView(CharacterManager.instance.gameObject));
    }

    // Rule: a chasing zombie attacks only inside its attack range (1) and chases again once the player is out of it.
    [Theory]
    [InlineData("WardZombie", 0.9f, "ATTACK")]
    [InlineData("WardZombie", 1.1f, "CHASE")]
    [InlineData("BlindZombie", 0.9f, "ATTACK")]
    [InlineData("BlindZombie", 1.1f, "CHASE")]
    public void AttacksOnlyInsideAttackRange(string zombie, float distance, string state)
    {
        NewGame();
        Vector2 at = Pos(zombie);
        Find<Enemy>(zombie).view = Vector2.up;
        Stand(at.x, at.y + distance, 0, 1);
        Assert.Equal("CHASE", State(zombie));
        host.Frame();
        Assert.Equal(state, State(zombie));
        Stand(at.x, at.y + 1.5f, 0, 1);
        Assert.Equal("CHASE", State(zombie));
    }

    // Rule: only the lit flashlight on a zombie's face makes it cower; lit from behind, or unlit, it does not.
    [Theory]
    [InlineData("WardZombie", 1, true, true)]
    [InlineData("WardZombie", -1, true, false)]
    [InlineData("WardZombie", 1, false, false)]
    [InlineData("Boss", 1, true, true)]
    [InlineData("Boss", -1, true, false)]
    [InlineData("Boss", 1, false, false)]
    public void CowersOnlyWhenTheLightMeetsItsFace(string zombie, int facing, bool lightOn, bool cowers)
    {
        NewGame();
        if (!lightOn) Run("tap LightButton");
        Vector2 at = Pos(zombie);
        Find<Enemy>(zombie).view = new Vector2(0, facing);
        Stand(at.x, at.y + 2.5f, 0, -1);
        Assert.Equal(cowers, State(zombie) == "COWER");
    }

    // Rule: the avoidance rays push a zombie from a wall ahead, not from the player ahead.
    [Fact]
    public void AvoidanceRaysSeeWallsOnly()
    {
        NewGame();
        Enemy ward = Find<Enemy>("WardZombie");
        ward.view = Vector2.up;
        Stand(28, -6.5f, 0, -1);
        Assert.True(ward.CollisionAvoidance() == Vector3.zero);
        ward.transform.position = new Vector3(28, 2.8f, 0);
        Assert.True(ward.CollisionAvoidance().y < 0);
    }

    // Rule: a hiding zombie stays hidden for hideDuration (5 s) after it last entered HIDE, then goes idle.
    [Theory]
    [InlineData("WardZombie", 4.8f, "HIDE")]
    [InlineData("WardZombie", 5.2f, "IDLE")]
    [InlineData("BlindZombie", 4.8f, "HIDE")]
    [InlineData("BlindZombie", 5.2f, "IDLE")]
    public void LeavesHideOnlyAfterHideDuration(string zombie, float seconds, string state)
    {
        NewGame();
        Find<NavMeshAgent2D>(zombie).Warp(new Vector2(27, -7));
        LightTheWard();
        for (int i = 0; i < 30 && State(zombie) != "HIDE"; i++) host.Frame();
        Assert.Equal("HIDE", State(zombie));
        // Set-up: out of the light, so the timer alone decides.
        GameObject.Find(zombie).transform.position = new Vector3(27, -12, 0);
        host.Wait(seconds);
        Assert.Equal(state, State(zombie));
    }
}
