/*
 * Singleton holding inspector-assigned arrays of item and prop prefabs.
 */
using UnityEngine;

public class PrefabDatabase : SingletonTemplate<PrefabDatabase>
{
    public GameObject[] items;
    public GameObject[] props;
}
