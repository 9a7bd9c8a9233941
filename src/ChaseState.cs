/*
 * Sends the navigation agent toward the player on Enter. It relies on LostSight, which the owning
 * behaviour calls each frame, to keep the destination current. The facing comes from the agent's
 * velocity, and paths given to OnPathFound are kept only for drawing in the editor.
 */
using UnityEngine;

public class ChaseState : BaseState
{
    public LayerMask playerMask;

    GameObject player;
    Enemy enemy;
    Vector3[] waypoints;
    int waypointIndex;

    public override void Enter(GameObject go)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = go.GetComponent<Enemy>();

        enemy.agent2D.destination = player.transform.position;
        enemy.agent2D.speed = enemy.maxSpeed;

        go.GetComponent<Animator>().SetInteger("State", 1);

    }

    public override void Exit(GameObject go)
    {
        enemy.agent2D.destination = enemy.transform.position;
    }

    public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
    {
        if (pathSuccessful)
        {
            waypoints = newPath;
            waypointIndex = 0;
        }
    }

    public override void UpdateState(GameObject go)
    {
        enemy.view = enemy.agent2D.velocity.normalized;
    }

    /// <summary>
    /// Needs Enter to have run first, since it reads the player and enemy cached there.
    /// </summary>
    public bool LostSight(GameObject go)
    {
        // Z is zeroed so only XY distance counts; with viewRadius 5, a squared distance of 16
        // keeps the chase, and 25 or more reports lost sight.
        Vector3 directionToTarget = player.transform.position - go.transform.position;
        directionToTarget.z = 0;
        float distSqr = directionToTarget.sqrMagnitude;

        if (distSqr < enemy.viewRadius * enemy.viewRadius)
        {
            enemy.agent2D.destination = player.transform.position;
            return false;

        }
        return true;

    }

    void OnDrawGizmos()
    {
        if (waypoints != null)
        {
            if (waypointIndex < waypoints.Length)
            {
                Gizmos.color = Color.black;

                int i = 1;
                // The first waypoint is drawn on its own so the loop can start at 1 and connect
                // each point to the one before it.
                Gizmos.DrawCube(waypoints[0], Vector3.one * .5f);
                for (; i < waypoints.Length; i++)
                {
                    Gizmos.DrawCube(waypoints[i], Vector3.one * .5f);
                    Gizmos.DrawLine(waypoints[i - 1], waypoints[i]);
                }
            }
        }
    }
}
