/*
 * A marker component; its Start and Update are empty, so it has no behavior of its own.
 */
using UnityEngine;

public class SpawnLocation : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
