/*
 * Holds an enemy's tuning values and its facing vector, view, and provides movement helpers for
 * other scripts. MoveTo blends seek steering with ray-based obstacle avoidance and pushes the
 * Rigidbody2D. MoveBack drives the nav agent backward. WithinView tests a view cone for detection.
 * States and the boss controller read view for facing and animation, and MoveTo and LookAt update
 * it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private float speed;
    public float maxSpeed;
    public float cowerSpeed;
    public float cowerDuration;

    // FOR STEERING
    public float steeringForce;

    // FOR RAYCASTS
    public float avoidanceDistance;
    public float avoidanceForce;
    [Range(0f, 360f)]
    public float avoidanceAngle;

    public float attackDamage;
    public float attackRange;
    public float attackSpeed;

    [Range(0f, 360f)]
    public float viewAngle;
    public float viewRadius;

    public Vector2 view;
    public LayerMask obstacleLayer;

    [HideInInspector]
    public NavMeshAgent2D agent2D;
    private Vector2 velocity;
    public string footstepSFXName;

    private void Awake()
    {
        agent2D = GetComponent<NavMeshAgent2D>();
    }

    // Use this for initialization
    void Start()
    {
        view = Vector2.up;
    }

    public void PlayWalkSFX()
    {
        int iRnd = Random.Range(1, 4);
        Vector3 soundPos = transform.position;
        soundPos.z = -9.647237f;
        AudioManager.Instance.PlaySFX3D(footstepSFXName + iRnd, soundPos, 0f, 15f);
    }

    /// <summary>
    /// Steering is the gap between desired and current facing, scaled and capped at steeringForce:
    /// view (0,1), desired (1,0) and force 2 give (2,-2), clamped to length 2, about (1.41,-1.41).
    /// </summary>
    public Vector3 CalculateSteering(Vector2 desiredView)
    {
        Vector2 steering = desiredView - view;
        steering = Vector3.ClampMagnitude(steering * steeringForce, steeringForce);
        return steering;
    }


    /// <summary>
    /// Casts two rays at plus and minus half avoidanceAngle around view and sums each hit normal
    /// weighted by closeness: with avoidanceDistance 2, a hit at 0.5 adds 0.75 times
    /// avoidanceForce.
    /// </summary>
    public Vector3 CollisionAvoidance()
    {
        Vector2 steering = Vector2.zero;

        Vector3 leftRay = Quaternion.AngleAxis(avoidanceAngle * 0.5f, Vector3.forward) * view;
        Vector3 rightRay = Quaternion.AngleAxis(-avoidanceAngle * 0.5f, Vector3.forward) * view;
        
        RaycastHit2D[] hits = new RaycastHit2D[2];

        hits[0] = Physics2D.Raycast(transform.position, leftRay, avoidanceDistance, obstacleLayer);
        hits[1] = Physics2D.Raycast(transform.position, rightRay, avoidanceDistance, obstacleLayer);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i])
            {
                float distanceRatio = hits[i].distance / avoidanceDistance;
                steering += hits[i].normal * avoidanceForce * (1 - distanceRatio);
            }
        }

        return steering;
    }


    public bool WithinView(GameObject target)
    {
        // Check for Distance
        Vector3 targetPos = target.transform.position;
        Vector3 targetDir = targetPos - transform.position;
        float sqrDist = targetDir.sqrMagnitude;

        // Both tests are strict, so a target exactly on the radius or on the half-angle edge is
        // not seen.
        if (sqrDist < viewRadius * viewRadius && (Vector2.Angle(view, targetDir.normalized) < viewAngle * 0.5f))
        {
            return true;
        }

        return false;
    }

    public bool MoveTo(Vector3 point)
    {
        Vector3 currPos = transform.GetComponent<Rigidbody2D>().position;
        Vector2 dest = point - currPos;

        speed = maxSpeed;
        // Collision Avoidance
        Vector2 avoidanceVector = CollisionAvoidance();
        // Avoidance takes over only when its push has length 1 or more; weaker pushes are ignored
        // in favour of seeking.
        if (avoidanceVector.sqrMagnitude < 1f)
        {
            Vector2 steering = CalculateSteering(dest.normalized);
            velocity += steering;
        }
        else
        {
            velocity += avoidanceVector;
        }

        // The sum sets only the direction; velocity is then rescaled to maxSpeed, so the applied
        // force has that magnitude unless the direction is zero.
        view = velocity.normalized;
        velocity = view * speed;

        GetComponent<Rigidbody2D>().AddForce(velocity);

        // Arrival means being within 1 unit of the point, measured before this frame's force
        // applies.
        if (dest.sqrMagnitude < 1f)
        {
            return true;
        }
        return false;
    }

    public void MoveBack()
    {
        // Keeps the player as the agent's destination while setting velocity opposite to view at
        // cowerSpeed.
        agent2D.destination = CharacterManager.instance.transform.position;
        agent2D.velocity = view * -cowerSpeed;
    }

    public void LookAt(Vector3 newView)
    {
        Vector2 steering = CalculateSteering(newView);
        // Adds a unit step toward the target and renormalizes; when newView equals view, the step
        // is zero and view stays the same.
        view += steering.normalized;
        view.Normalize();
    }

}
