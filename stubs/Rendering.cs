// Stand-in for the engine's renderer, camera, animator and audio. Nothing is drawn: renderers and
// materials hold their values for the host's `look`; the animator keeps its parameters; an audio
// source prints to the host's output when a clip starts or stops (the speaker); gizmos draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public class Renderer : Behaviour
    {
        Material materialValue;
        public int sortingOrder;

        public Material material => materialValue ??= new Material { name = name + " (Instance)" };

        /// <summary>
        /// The base renderer reports a point-sized box at the object's position, unlike Unity,
        /// where a MeshRenderer's bounds enclose its mesh.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds =>
            new Bounds(transform.position, sprite ? Vector3.Scale(sprite.bounds.size, transform.lossyScale) : Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        /// <summary>
        /// Does nothing in this stub; Unity computes the normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component { }

    public class CapsuleCollider : Collider { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        /// <summary>
        /// Every camera is treated as orthographic, centred on its position and ignoring its
        /// rotation, whereas a Unity camera may be perspective.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit + c.x, (s.y - Screen.height / 2f) / PixelsPerUnit + c.y, s.z + c.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    /// <summary>Keeps its parameters. Its clips are art, so like a blank clip its state reaches "Done"
    /// one frame after it is shown.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        int framesShown;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char ch in name) hash = (hash ^ ch) * 16777619;
                return hash;
            }
        }

        T Get<T>(int id) => parameters.TryGetValue(id, out object v) ? (T)v : default;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => parameters[id] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => parameters[id] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = framesShown > 0 ? "Done" : "Entry" };

        void OnEnable() => framesShown = 0;
        void Update() => framesShown++;
    }

    /// <summary>Prints a line when a clip starts or stops; a clip that does not loop ends after its length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        float playedFor;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!clip) return;
            isPlaying = true;
            playedFor = 0;
            if (Audible) Engine.Output.WriteLine("[sound] play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (!isPlaying) return;
            isPlaying = false;
            if (Audible) Engine.Output.WriteLine("[sound] stop " + clip.name);
        }

        /// <summary>A 3D sound beyond its maxDistance from the camera is silent.</summary>
        bool Audible => spatialBlend < 1f || !Camera.main || Vector3.Distance((Vector2)Camera.main.transform.position, (Vector2)transform.position) <= maxDistance;

        void Update()
        {
            if (!isPlaying || loop) return;
            playedFor += Time.deltaTime;
            if (playedFor >= clip.length) isPlaying = false;
        }

        void OnDisable() => Stop();
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;

        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
