/*
 * Stands still and turns the enemy through up, right, down and left. Each time a random idle
 * duration runs out, it takes the next direction and plays one of two idle sounds. It never moves
 * the agent, so Exit has nothing to undo.
 */
using UnityEngine;
using UnityEngine.Events;

public class NZIdle : BaseState
{
    public float idleMinDuration;
    public float idleMaxDuration;

    float idleTimer;
    float stuckTimer;

    Enemy enemy;

    Vector3[] directions;
    int faceDir;

    void Awake()
    {

    }

    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();
        idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
        go.GetComponent<Animator>().SetInteger("State", 0);

        directions = new Vector3[4];
        directions[0] = Vector3.up;
        directions[1] = Vector3.right;
        directions[2] = Vector3.down;
        directions[3] = Vector3.left;

        // Starts at a random one of the four facings.
        faceDir = Random.Range(0, directions.Length);
    }

    public override void Exit(GameObject go)
    {

    }

    public override void UpdateState(GameObject go)
    {
        idleTimer -= Time.deltaTime;

        if (idleTimer <= 0)
        {
            int idleID = Random.Range(1, 3);
            Vector3 pos = transform.position;
            pos.z = -9.647237f;
            AudioManager.Instance.PlaySFX3D("zombie_ward_idle" + idleID, pos, 0f, 15f);

            // Steps clockwise and wraps around; from left (3) the next facing is up (0).
            faceDir = (faceDir + 1) % directions.Length;
            // Only the view changes; the owning behaviour passes it on to the Animator.
            enemy.view = directions[faceDir];
            idleTimer = Random.Range(idleMinDuration, idleMaxDuration);

           
        }
    }
}
