// Stand-in for the engine's Playables and Timeline: a director that plays a timeline of tracks and
// clips, creating each clip's playable when the clip starts, calling ProcessFrame with the track's
// binding while it runs, and OnBehaviourPause when the clip ends or the director is paused.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public struct FrameData { }

    public interface IExposedPropertyTable { }

    /// <summary>The host sets the referenced object as the default value.</summary>
    public struct ExposedReference<T> where T : Object
    {
        public T defaultValue;

        /// <summary>
        /// Ignores the resolver and returns defaultValue, so a reference set only by exposed name
        /// resolves to null here; Unity's Resolve first looks the reference up by its exposed name
        /// in the resolver and falls back to defaultValue.
        /// </summary>
        public T Resolve(IExposedPropertyTable resolver) => defaultValue;
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;

        public IExposedPropertyTable GetResolver() => director;
    }

    public class PlayableBehaviour
    {
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        internal PlayableBehaviour Copy() => (PlayableBehaviour)MemberwiseClone();
    }

    internal class PlayableHandle
    {
        public PlayableBehaviour behaviour;
        public double time, duration;
        public bool playing;
    }

    public struct Playable
    {
        internal PlayableHandle handle;

        public double GetTime() => handle.time;
        public double GetDuration() => handle.duration;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableHandle handle;

        /// <summary>Each playable gets its own copy of the template.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) =>
            new ScriptPlayable<T> { handle = new PlayableHandle { behaviour = (template ?? new T()).Copy() } };

        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { handle = p.handle };
    }

    public abstract class PlayableAsset : Object
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        public TimelineAsset playableAsset;
        public bool playOnAwake = true;
        public double time;
        readonly Dictionary<object, Object> bindings = new Dictionary<object, Object>();
        readonly Dictionary<TimelineClip, Playable> playables = new Dictionary<TimelineClip, Playable>();

        public PlayState state { get; private set; }

        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;

        public void Play()
        {
            if (playableAsset == null || state == PlayState.Playing) return;
            state = PlayState.Playing;
            foreach (Playable p in playables.Values.Where(p => p.handle.time < p.handle.duration)) p.handle.playing = true;
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            foreach (Playable p in playables.Values.Where(p => p.handle.playing).ToArray()) End(p);
        }

        static void End(Playable p)
        {
            p.handle.playing = false;
            p.handle.behaviour.OnBehaviourPause(p, new FrameData());
        }

        void Start()
        {
            if (playOnAwake) Play();
        }

        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            foreach (TrackAsset track in playableAsset.tracks)
            {
                bindings.TryGetValue(track, out Object binding);
                foreach (TimelineClip clip in track.clips)
                {
                    if (state != PlayState.Playing) return;
                    bool inside = time >= clip.start && time < clip.end;
                    if (!playables.TryGetValue(clip, out Playable p))
                    {
                        if (!inside) continue;
                        p = clip.asset.CreatePlayable(new PlayableGraph { director = this }, gameObject);
                        p.handle.duration = clip.duration;
                        p.handle.playing = true;
                        playables[clip] = p;
                    }
                    if (!p.handle.playing) continue;
                    p.handle.time = Math.Min(time - clip.start, clip.duration);
                    if (inside) p.handle.behaviour.ProcessFrame(p, new FrameData(), binding);
                    else End(p);
                }
            }
            if (state == PlayState.Playing && time >= playableAsset.duration)
            {
                state = PlayState.Paused;
                time = 0;
                playables.Clear();
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start;
        public double duration;
        public PlayableAsset asset;

        public double end => start + duration;
    }

    public class TrackAsset : Object
    {
        public List<TimelineClip> clips = new List<TimelineClip>();
    }

    public class TimelineAsset : Object
    {
        public List<TrackAsset> tracks = new List<TrackAsset>();

        public double duration => tracks.SelectMany(t => t.clips).Select(c => c.end).DefaultIfEmpty(0).Max();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { }
    }
}
