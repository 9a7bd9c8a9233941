using Xunit;

public class DialogueTests : GameTest
{
    // Job 13: the text types out and play pauses; Next shows it whole, then closes and play goes on.
    [Fact]
    public void DialogueTypesPausesAndNextCompletesThenCloses()
    {
        NewGame();
        Stand(20, -0.5f, 0, -1);
        Run("tap InteractButton");
        Assert.DoesNotContain("text DialogueText: The lift needs a key.", Look());
        Assert.Contains("text DialogueText: T", Look());
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.Instance.State);
        Assert.Contains("button InteractButton (disabled)", Look());

        Run("tap DialogueNext");
        Assert.Contains("text DialogueText: The lift needs a key.", Look());

        Run("tap DialogueNext");
        Assert.DoesNotContain("DialogueText", Look());
        Assert.Equal(GameManager.GameState.RUN, GameManager.Instance.State);
        Assert.Contains("button InteractButton\n", Look());
    }
}
