// Stand-in for the engine's player loop: object lifetimes and messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, invokes, deferred destroys,
// Instantiate and scene loads. The host drives it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeRecord> invokes = new List<InvokeRecord>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static bool building;
        static float fixedAccumulator;

        /// <summary>Where the speaker and the browser print; the console unless the host sets another.</summary>
        public static TextWriter Output = Console.Out;

        internal class InvokeRecord
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float at, rate;
        }

        /// <summary>Drops every object and starts an empty world that keeps its data in dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Resources.prefabs.Clear();
            SceneManager.Clear();
            Input.Clear();
            UnityEngine.Monetization.Monetization.Clear();
            Physics2D.Clear();
            Time.Clear();
            fixedAccumulator = 0;
            Debug.Close();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
        }

        /// <summary>Takes a built object out of the scene as a prefab: it never wakes and is never found.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in Hierarchy(go.transform))
            {
                t.gameObject.isAsset = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            RunStarts();
            fixedAccumulator += deltaTime;
            // Fixed steps are not capped per frame here: a long deltaTime runs every step it
            // covers, unlike Unity, which limits them with Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = deltaTime;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            ResumeCoroutines(true);
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            SceneManager.LoadPending();
        }

        internal static IEnumerable<Transform> Hierarchy(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToArray())
                foreach (Transform d in Hierarchy(c)) yield return d;
        }

        static IEnumerable<Behaviour> AllBehaviours() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>();

        /// <summary>Runs Start on what is awake and has not started; the host calls it before input, as the engine's frame does.</summary>
        public static void RunStarts()
        {
            foreach (Behaviour b in AllBehaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in AllBehaviours())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        #region Messages
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name, private ones included.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methodCache[(type, name)] = found;
        }

        /// <summary>Calls a message method if the component has one; an exception is logged, as the engine does.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Call(m, c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        static void Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                if (ThrowOnError) throw e.InnerException;
            }
        }

        /// <summary>When set, an exception in a script stops the frame instead of being logged only.</summary>
        public static bool ThrowOnError;

        internal static void ComponentAdded(Component c)
        {
            if (!building && c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (Transform t in Hierarchy(go.transform))
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray())
                {
                    if (nowActive) Wake(b);
                    else
                    {
                        Sleep(b);
                        StopCoroutines(c => c.owner == b);
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        /// <summary>Builds a scene: objects made inside wake together when the builder is done.</summary>
        internal static void Build(Action builder)
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) ActivationChanged(go, true);
        }
        #endregion

        #region Coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.Where(c => match(c))) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (ThrowOnError) throw;
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.waitingFor = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.waitingFor is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (c.waitingFor is WaitForSecondsRealtime r) c.resumeAt = Time.realtimeSinceStartup + r.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                bool ready;
                switch (c.waitingFor)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && Time.time >= c.resumeAt - 1e-5f; break;
                    case WaitForSecondsRealtime _: ready = !endOfFrame && Time.realtimeSinceStartup >= c.resumeAt - 1e-5f; break;
                    case Coroutine inner: ready = !endOfFrame && inner.done; break;
                    default: ready = !endOfFrame && c.frame < Time.frameCount; break;
                }
                if (ready) Advance(c);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeRecord r in invokes.ToArray())
            {
                if (r.owner.destroyed) { invokes.Remove(r); continue; }
                if (Time.time < r.at || !r.owner.isActiveAndEnabled) continue;
                r.at += r.rate;
                Call(r.method, r.owner, null);
            }
        }
        #endregion

        #region Destroy
        internal static void DestroyLater(Object obj)
        {
            if (obj && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // Destroying a Transform does nothing and logs nothing in this stub, unlike Unity,
            // which refuses it with an error.
            if (obj is GameObject go)
            {
                if (go.dying) return;
                Transform[] all = Hierarchy(go.transform).ToArray();
                foreach (Transform t in all) t.gameObject.dying = true;
                foreach (Transform t in all)
                    foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray()) Sleep(b);
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray()) RemoveComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Transform t in all)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) Sleep(b);
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void RemoveComponent(Component c)
        {
            if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            StopCoroutines(r => r.owner == c);
            c.destroyed = true;
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and Components can be copied here, unlike Unity's Instantiate,
            // which also copies other objects such as ScriptableObjects.
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component: " + original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneHierarchy(source.transform, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                CopyFields(pair.Key, pair.Value, map);
            foreach (Transform t in Hierarchy(copy.transform))
                if (t.gameObject.activeInHierarchy) ActivationChanged(t.gameObject, true);
            return map[original];
        }

        static GameObject CloneHierarchy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject src = t.gameObject;
            var go = new GameObject(src.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                layer = src.layer,
                tag = src.tag,
                activeSelfValue = src.activeSelfValue,
            };
            map[src] = go;
            map[t] = go.transform;
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            if (t is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(go);
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in t.children) CloneHierarchy(child, go.transform, map);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IEnumerator).IsAssignableFrom(f.FieldType);

        /// <summary>Copies what the engine serializes, pointing references inside the copy at the copy's own parts.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Behaviour) ? f.Name != "enabledValue"
                    : f.DeclaringType.Assembly != typeof(Engine).Assembly && !Serialized(f)) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a && !a.GetType().GetElementType().IsPrimitive)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is Array p) return p.Clone();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>What the serializer gives a scene object: empty strings, empty arrays and new lists.</summary>
        internal static void ApplyInspectorDefaults(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (!Serialized(f) || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
        #endregion
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Clear()
        {
            deltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }
}
