/*
 * Timeline track that accepts only DialogueClip clips and binds to a Dialogue, which reaches
 * ProcessFrame as playerData.
 */
using UnityEngine;
using UnityEngine.Timeline;

[TrackClipType(typeof(DialogueClip))]
[TrackBindingType(typeof(Dialogue))]
public class DialogueTrack : TrackAsset
{
}
