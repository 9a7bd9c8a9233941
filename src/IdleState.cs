/*
 * Walks the enemy through patrolPoints in order and waits a random time between idleMinDuration
 * and idleMaxDuration at each point before moving on. Arrival is judged by comparing the agent's
 * remainingDistance with stoppingDistance, and the same test picks the walking or standing
 * animation value. A stuck timer asks for the current destination again after long travel. Paths
 * given to OnPathFound play a sound and are kept for drawing in the editor.
 */
using UnityEngine;
using UnityEngine.Events;

public class IdleState : BaseState
{
    public Transform[] patrolPoints;
    public float idleMinDuration;
    public float idleMaxDuration;

    float idleTimer;
    float stuckTimer;
    /// <summary>
    /// Not reset in Enter, so after leaving and re-entering the state the enemy resumes at the same
    /// patrol point.
    /// </summary>
    int patrolIndex;

    public int PatrolIndex
    {
        get { return patrolIndex; }
    }

    //Use this for pathfinding
    Enemy enemy;
    Vector3[] waypoints;
    int waypointIndex;

    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();
        enemy.agent2D.speed = enemy.maxSpeed;

        // patrolPoints must hold at least one entry, or this index and the modulo below fail.
        enemy.agent2D.destination = patrolPoints[patrolIndex].position;
        idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
        go.GetComponent<Animator>().SetInteger("State", 0);
    }

    public override void Exit(GameObject go)
    {
        enemy.agent2D.destination = enemy.transform.position;
    }

    public override void UpdateState(GameObject go)
    {
        enemy.view = enemy.agent2D.velocity.normalized;

        if (enemy.agent2D.remainingDistance > enemy.agent2D.stoppingDistance)
        {
            if(go.GetComponent<Animator>().GetInteger("State") != 1)
            {
                go.GetComponent<Animator>().SetInteger("State", 1);
            }

            stuckTimer += Time.deltaTime;

            // After more than 30 seconds of travel toward one point, the path is cleared and
            // requested again; the timer is cleared only on arrival.
            if(stuckTimer > 30f)
            {
                enemy.agent2D.ResetPath();
                enemy.agent2D.destination = patrolPoints[patrolIndex].position;
            }
        }
        else
        {
            stuckTimer = 0f;
            idleTimer -= Time.deltaTime;

            if(go.GetComponent<Animator>().GetInteger("State") != 0)
            {
                go.GetComponent<Animator>().SetInteger("State", 0);
            }

            if (idleTimer < 0)
            {
                // Wraps around; with three points, index 2 goes to 0.
                patrolIndex = (patrolIndex + 1) % patrolPoints.Length;
                enemy.agent2D.destination = patrolPoints[patrolIndex].position;
                idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
            }
        }

    }

    public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
    {
        if (pathSuccessful)
        {
            int patrolID = Random.Range(1, 3);
            Vector3 pos = transform.position;
            pos.z = -9.647237f;
            AudioManager.Instance.PlaySFX3D("zombie_boss_idle" + patrolID, pos, .0f, 15f);
            waypoints = newPath;
            waypointIndex = 0;
        }
    }    

    void OnDrawGizmos()
    {
        if (waypoints != null)
        {
            if (waypointIndex < waypoints.Length)
            {
                Gizmos.color = Color.black;

                int i = 1;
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
