using UnityEngine;

public class MoveUpDown : MonoBehaviour
{
    public Vector2 velocity = Vector2.up;
    public float interval = 1.5f;

	// Use this for initialization
	void Start ()
    {
        // Reverses every interval seconds, starting after one interval. For example, speed 1 and
        // interval 1.5 swing over 1.5 units.
        InvokeRepeating("ChangeDir", interval, interval);
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position += (Vector3)velocity * Time.deltaTime;
	}

    void ChangeDir ()
    {
        velocity = -velocity;
    }
}
