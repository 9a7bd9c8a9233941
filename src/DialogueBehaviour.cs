/*
 * Timeline behaviour for dialogue clips. It pauses the main director the first time the clip
 * processes a frame. When the clip pauses well before its end, it starts an optional second
 * timeline. TagStruct is a serializable record of start and end indices with their tag strings.
 */
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class TagStruct
{
    public int startIndex;
    public int endIndex;
    public string startTag = string.Empty;
    public string endTag = string.Empty;
}

[System.Serializable]
public class DialogueBehaviour : PlayableBehaviour
{
    public string sceneName;

    Dialogue dialogue;
    bool hasDialogueLoaded;

    [HideInInspector]
    public PlayableDirector playableDirector;
    [HideInInspector]
    public PlayableDirector secondTimeline;

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        // A pause within 0.1 seconds of the clip's end counts as the clip finishing and returns
        // without starting the second timeline.
        if (Mathf.Abs((float)(playable.GetDuration() - playable.GetTime())) <= 0.1f)
        {
            return;
        }
        if(secondTimeline != null)
        {
            secondTimeline.Play();
        }
        base.OnBehaviourPause(playable, info);

    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        dialogue = playerData as Dialogue;

        // hasDialogueLoaded makes the director pause only once per behaviour instance.
        if (!hasDialogueLoaded)
        {
            playableDirector.Pause();
            hasDialogueLoaded = true;
        }

        base.ProcessFrame(playable, info, playerData);
    }
}
