// Stand-in for the engine's navmesh obstacle (UnityEngine.AI) and replacement for the third-party
// 2D navigation agent (NavMeshAgent2D, NavMeshUtils2D): with no navmesh, the agent goes straight to
// its destination at its speed.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule, Box }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Vector3 velocity;
    }
}

public class NavMeshAgent2D : MonoBehaviour
{
    public float speed = 3.5f;
    public float stoppingDistance;
    public bool isStopped;
    Vector2 target;
    bool hasTarget;
    bool paused;
    Vector2 currentVelocity;
    Vector2? pushed;

    public Vector2 destination
    {
        get => target;
        set { target = value; hasTarget = true; }
    }

    public bool hasPath => hasTarget;

    public float remainingDistance => hasTarget ? Vector2.Distance(transform.position, target) : 0f;

    /// <summary>Set from outside, it moves the agent by that velocity for the next frame.</summary>
    public Vector2 velocity
    {
        get => currentVelocity;
        set => pushed = value;
    }

    public void ResetPath() => hasTarget = false;

    public void Pause(bool pause) => paused = pause;

    public bool Warp(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        ResetPath();
        return true;
    }

    void Update()
    {
        currentVelocity = Vector2.zero;
        if (paused) return;
        Vector2 step;
        if (pushed.HasValue)
        {
            currentVelocity = pushed.Value;
            pushed = null;
            step = currentVelocity * Time.deltaTime;
        }
        else
        {
            if (!hasTarget || isStopped) return;
            Vector2 to = target - (Vector2)transform.position;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f) return;
            currentVelocity = to.normalized * speed;
            step = to.normalized * Mathf.Min(speed * Time.deltaTime, left);
        }
        transform.position += (Vector3)step;
    }
}

public static class NavMeshUtils2D
{
    public static Vector3 ProjectTo3D(Vector2 v) => new Vector3(v.x, 0f, v.y);
    public static Vector2 ProjectTo2D(Vector3 v) => new Vector2(v.x, v.z);
    public static Vector3 RotationTo3D(Vector3 euler) => new Vector3(0f, -euler.z, 0f);
}

/// <summary>Stand-in for the gizmo helper: draws nothing.</summary>
public static class DebugExtension
{
    public static void DrawCircle(Vector3 position, Vector3 up, Color color, float radius) { }
}
