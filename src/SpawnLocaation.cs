using UnityEngine;

/// <summary>
/// Has no behaviour of its own. Start and Update are empty.
/// </summary>
public class SpawnLocaation : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
