using UnityEngine;

/// <summary>
/// Base for one scene-wide instance per type that persists across scene loads.
/// </summary>
public class SingletonTemplate<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        // An existing instance is kept: this new copy is removed before the found one is registered.
        if (Instance)
        {
            Debug.Log(Instance.gameObject.name + " already exists.");
            Debug.Log(this.gameObject.name + " is destroyed.");
            DestroyImmediate(this);
        }

        var instance = FindObjectOfType<T>();
        Instance = instance;
        // The found component's object is kept across scene loads.
        DontDestroyOnLoad(instance);
    }

    protected virtual void OnDestroy()
    {
        Destroy(this.gameObject);
        // The static reference is cleared only when no other instance of T is left.
        var currentInstance = FindObjectOfType<T>();
        if (!currentInstance)
        {
            Instance = null;
        }
    }
}
