using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    // Job 1: menu music; Play fades out to a new game; Continue shows only once a save exists and continues it; Reset save removes the save and the stored settings.
    [Fact]
    public void MainMenuStartsContinuesOnlyWithASaveAndResets()
    {
        Run("wait 1");
        Assert.Contains("[sound] play mainmenu (loop)", Heard);
        Assert.DoesNotContain("button Continue", Look());

        Run("tap Play", "wait 2");
        Assert.Equal("MainMenu", host.SceneName);
        Assert.Contains("image Screen Fade: GUI/black", Look());
        Run("wait 2");
        Assert.Equal("NewGame", host.SceneName);
        Assert.Contains("[sound] stop mainmenu", Heard);

        Stand(24, 0.5f, 0, 1);                      // facing the save point
        Run("tap InteractButton", "tap NotificationNext", "tap MenuButton", "wait 1");
        Assert.True(File.Exists(Path.Combine(dataPath, "save.dat")));
        Assert.Contains("button Continue", Look());

        Run("tap Continue", "wait 4");
        Assert.Equal("LoadGame", host.SceneName);
        Assert.Equal(24f, CharacterManager.instance.transform.position.x, 0.01f);

        Run("tap MenuButton", "wait 3.5");
        PlayerPrefs.SetInt("SAVE", 1);
        Run("tap ResetSave");
        Assert.False(PlayerPrefs.HasKey("SAVE"));
        Assert.False(File.Exists(Path.Combine(dataPath, "save.dat")));
        Assert.DoesNotContain("button Continue", Look());
        Assert.DoesNotContain("button Continue", new Host(dataPath).Look());
    }

    // The menu's Start runs before the first command, so Play as the first command stops the menu music.
    [Fact]
    public void PlayAsTheFirstCommandStopsTheMenuMusic()
    {
        Run("tap Play");
        Assert.Contains("[sound] stop mainmenu", Heard);
        Assert.Equal("MainMenu", host.SceneName);
    }

    // Background music is one at a time: the credits' music gives way to the menu's own, which Play stops.
    [Fact]
    public void NoMenuMusicPlaysOnAfterTheCreditsAndPlay()
    {
        NewGame();
        GameManager.Instance.EndCredits();
        Run("wait 24");
        Assert.Equal("MainMenu", host.SceneName);
        NewGame();
        Assert.Null(GameObject.Find("mainmenu"));
    }

    // Job 2: the donation window opens, Donate opens the page in the browser, Close hides the window.
    [Fact]
    public void DonationWindowOpensDonatesAndCloses()
    {
        Assert.DoesNotContain("DonationText", Look());
        Run("tap Donate");
        Assert.Contains("text DonationText: Enjoying the game? Buy us a coffee.", Look());
        Run("tap DonateNow");
        Assert.Contains("[browser] https://example.com/donate", Heard);
        Run("tap CloseDonation");
        Assert.DoesNotContain("DonationText", Look());
        Assert.DoesNotContain("button DonateNow", Look());
    }

    // Job 3: the credits scroll 96 units a second (1920 over 20 s), ten times that while held, stop at their end, then fade back to the menu.
    [Fact]
    public void CreditsScrollFasterWhileHeldThenReturnToTheMenu()
    {
        Run("wait 1", "tap Credits", "wait 4");
        Assert.Equal("Credits", host.SceneName);
        var panel = (RectTransform)GameObject.Find("CreditsPanel").transform;
        float Moved(string command)
        {
            float y = panel.anchoredPosition.y;
            Run(command, "wait 1");
            return panel.anchoredPosition.y - y;
        }

        Assert.Equal(96f, Moved("wait 0"), 1f);
        Assert.Equal(960f, Moved("hold CreditsPanel"), 1f);
        Assert.Equal(96f, Moved("up CreditsPanel"), 1f);

        Run("wait 7.5");
        Assert.Equal(-1080f, panel.anchoredPosition.y, 0.01f);
        Assert.Equal("Credits", host.SceneName);
        Run("wait 2");
        Assert.Equal("MainMenu", host.SceneName);
    }
}
