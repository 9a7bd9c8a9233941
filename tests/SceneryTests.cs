using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    int Count(string line) => Regex.Matches(Heard, Regex.Escape(line)).Count;

    // Job 25: the banner ad shows when a game starts and hides when it ends.
    [Fact]
    public void BannerShowsDuringAGameOnly()
    {
        Assert.DoesNotContain("[ad] banner", Heard);
        NewGame();
        Assert.Contains("[ad] banner bannerAd shown", Heard);
        Assert.DoesNotContain("[ad] banner hidden", Heard);
        Run("tap MenuButton");
        Assert.Contains("[ad] banner hidden", Heard);
    }

    // Job 28: the intro timeline halts at its dialogue clip and the second timeline takes over.
    [Fact]
    public void IntroTimelineHaltsAtItsDialogueAndHandsOver()
    {
        Run("tap Play");
        for (int i = 0; i < 150 && host.SceneName != "NewGame"; i++) host.Frame();
        Run("wait 0.2");
        Assert.Contains("timeline IntroTimeline: playing", Look());
        Assert.Contains("timeline SecondTimeline: paused at 0.0", Look());
        Run("wait 1");
        Assert.Contains("timeline IntroTimeline: paused at 0.5", Look());
        Assert.Contains("timeline SecondTimeline: playing", Look());
    }

    // Job 30: entering the story zone shows its story once; the level remembers it after a trip upstairs.
    [Fact]
    public void StoryZoneShowsOnceAndIsRemembered()
    {
        NewGame();
        Stand(28.5f, 0, 1, 0);
        Run("drag 100 0", "wait 1", "release");
        Assert.Contains("text DialogueText: A cold", Look());
        for (int i = 0; i < 4; i++) Run("tap DialogueNext");

        Run("drag -100 0", "wait 1", "release", "drag 100 0", "wait 3", "release");
        Assert.DoesNotContain("DialogueText", Look());
        Run("wait 7");
        Assert.Equal("Level2", host.SceneName);
        Run("drag 100 0", "wait 1.5", "release", "wait 7");
        Assert.Equal("NewGame", host.SceneName);
        Run("drag -100 0", "wait 1.5", "release");
        Assert.True(CharacterManager.instance.transform.position.x < 29.2f);
        Assert.DoesNotContain("DialogueText", Look());
    }

    // Job 31: the bat bobs, the radio plays now and then, the bell rings on a touch, the trolley's obstacle follows it, the event system is kept.
    [Fact]
    public void SceneryMovesSoundsAndStays()
    {
        GameObject eventSystem = GameObject.Find("EventSystem");
        NewGame();
        Assert.True(eventSystem == GameObject.Find("EventSystem"));

        Transform bat = GameObject.Find("Bat").transform, trolley = GameObject.Find("Trolley").transform;
        Transform obstacle = GameObject.Find("NAVIGATION2D_OBSTACLE").transform;
        int radio = Count("[sound] play radio_static");
        float low = float.MaxValue, high = float.MinValue;
        for (int i = 0; i < 600; i++)
        {
            host.Frame();
            low = Math.Min(low, bat.position.y);
            high = Math.Max(high, bat.position.y);
        }
        Assert.InRange(low, 2.98f, 3.04f);
        Assert.InRange(high - low, 0.72f, 0.78f);
        Assert.InRange(Count("[sound] play radio_static") - radio, 2, 4);
        Assert.NotEqual(14f, trolley.position.x);
        Assert.True(obstacle.position == new Vector3(trolley.position.x, 0, trolley.position.y));

        Assert.DoesNotContain("[sound] play bell", Heard);
        Run("hold Bell");
        Assert.Contains("[sound] play bell", Heard);
    }
}
