/*
 * Timeline clip asset that resolves two exposed director references from the graph and hands them
 * to its DialogueBehaviour template before creating the playable.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class DialogueClip : PlayableAsset, ITimelineClipAsset
{
    public ExposedReference<PlayableDirector> diretorReference;
    public ExposedReference<PlayableDirector> diretorReference2;
    public DialogueBehaviour template = new DialogueBehaviour();

    public ClipCaps clipCaps
    {
        // Offers no clip capabilities such as blending or looping.
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        // References are resolved on every CreatePlayable, so they follow the directors bound in
        // the current graph.
        template.secondTimeline = diretorReference2.Resolve(graph.GetResolver());
        template.playableDirector = diretorReference.Resolve(graph.GetResolver());
        return ScriptPlayable<DialogueBehaviour>.Create(graph, template);
    }
}
