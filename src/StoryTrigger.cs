/*
 * One-shot story dialogue: the first player entry shows localized text for storyKey, and the
 * triggered flag, which can be saved and restored, stops replays.
 */
using UnityEngine;

public class StoryTrigger : MonoBehaviour
{
    public string storyKey;
    public bool triggered;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player") || triggered)
            return;

        Dialogue.Instance.BeginDisplay(LocalizeManager.Instance.GetLocalizeText(storyKey));
        triggered = true;
    }

    public StoryTriggerModel SaveModel()
    {
        return new StoryTriggerModel()
        {
            triggered = triggered
        };
    }

    public void LoadModel(StoryTriggerModel model)
    {
        // Restoring true from a save keeps the story from playing again after loading.
        triggered = model.triggered;
    }

    [System.Serializable]
    public struct StoryTriggerModel
    {
        public bool triggered;
    }
}
