/*
 * Builds the player's flashlight cone as a mesh every frame and, on a half-second timer, lists the
 * targets inside it. The cone's radius shrinks with CharacterManager's battery, between
 * minViewRadius and maxViewRadius. Its rays aim around the character's direction rather than the
 * transform's rotation. DrawFieldOfView casts evenly spaced rays through ViewCast, refines
 * obstacle edges by bisection in FindEdge, and turns the resulting points into a triangle fan.
 * FindVisibleTarget, run by FindTargetWithDelay, collects targetMask colliders that pass the
 * radius, angle and line-of-sight tests into visibleTargets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public float maxViewRadius;
    public float minViewRadius;
    [HideInInspector]
    public float currentViewRadius;
    [Range(0, 360)]
    public float viewAngle;
    public LayerMask targetMask;
    public LayerMask obstacleMask;
    public float meshResolution;
    public MeshFilter viewMeshFilter;
    Mesh viewMesh;

    public int raycastEdgeResolveInterations;
    public float raycastEdgeDistanceThreshold;

    [HideInInspector]
    public List<Transform> visibleTargets = new List<Transform>();


    void Start()
    {
        viewMesh = new Mesh();
        viewMesh.name = "View Mesh";
        viewMeshFilter.mesh = viewMesh;

        // Starts the target scan, which repeats every 0.5 seconds while the coroutine keeps
        // running.
        StartCoroutine("FindTargetWithDelay", 0.5f);

        // Radii of zero or less fall back to 2 and 1.
        if (maxViewRadius <= 0)
        {
            maxViewRadius = 2;
        }
        if (minViewRadius <= 0)
        {
            minViewRadius = 1;
        }
        currentViewRadius = maxViewRadius;
        
    }

    // Update is called once per frame
    void Update()
    {
        float radiusRange = maxViewRadius - minViewRadius;
        // Linear in battery percentage: max 2, min 1 and battery 50 give 1.5; an empty battery
        // leaves minViewRadius.
        currentViewRadius = minViewRadius + (CharacterManager.instance.batteryLife / 100) * radiusRange;
        DrawFieldOfView();
    }

    void DrawFieldOfView()
    {
        // Example: viewAngle 90 and meshResolution 0.5 give 45 steps of 2 degrees, so 46 rays from
        // -45 to +45.
        int stepCount = Mathf.RoundToInt(viewAngle * meshResolution);
        List<Vector3> viewPoints = new List<Vector3>();
        float stepAngleSize = viewAngle / stepCount;
        ViewCastInfo oldViewCast = new ViewCastInfo();

        for (int i = 0; i <= stepCount; i++)
        {
            float angle = -viewAngle * 0.5f + (stepAngleSize * i);
            ViewCastInfo newViewCast = ViewCast(angle);
            if (i > 0)
            {
                bool edgeDstThresholdExceeded = Mathf.Abs(oldViewCast.distance - newViewCast.distance) > raycastEdgeDistanceThreshold;
                // An edge lies between two rays when one hits and the other doesn't, or when both
                // hit at distances that differ by more than the threshold, as when they strike
                // different obstacles.
                if (oldViewCast.hit != newViewCast.hit || (oldViewCast.hit && newViewCast.hit && edgeDstThresholdExceeded))
                {
                    RayCastObstacleEdgeInfo edge = FindEdge(oldViewCast, newViewCast);
                    // Zero vectors mark sides that FindEdge never resolved, and they are left out.
                    if (edge.pointA != Vector3.zero)
                    {
                        viewPoints.Add(edge.pointA);
                    }
                    if (edge.pointB != Vector3.zero)
                    {
                        viewPoints.Add(edge.pointB);
                    }
                }
            }
            viewPoints.Add(newViewCast.point);

            oldViewCast = newViewCast;
        }

        // Vertex 0 is the cone's origin, so n points give n+1 vertices and a fan of n-1 triangles
        // (0, i+1, i+2): 3 points give 4 vertices and 2 triangles.
        int vCount = viewPoints.Count + 1;
        Vector3[] vertices = new Vector3[vCount];
        int[] triangles = new int[(vCount - 2) * 3];
        vertices[0] = Vector3.zero;
        for (int i = 0; i < vCount - 1; i++)
        {
            // View points are world positions, but the mesh needs them in this transform's local
            // space.
            vertices[i + 1] = transform.InverseTransformPoint(viewPoints[i]);
            if (i < vCount - 2)
            {
                triangles[i * 3] = 0;
                triangles[i * 3 + 1] = i + 1;
                triangles[i * 3 + 2] = i + 2;
            }
        }

        // Clearing first drops the old triangles, so they never index past the new, possibly
        // shorter, vertex array.
        viewMesh.Clear();

        viewMesh.vertices = vertices;
        viewMesh.triangles = triangles;
        viewMesh.RecalculateNormals();
    }

    /// <summary>
    /// Bisects the angle between two rays raycastEdgeResolveInterations times. A midpoint that
    /// matches the min ray's hit state and distance moves the min side; any other midpoint moves
    /// the max side. Returns the last point found on each side, leaving a side at Vector3.zero if
    /// no midpoint landed there.
    /// </summary>
    RayCastObstacleEdgeInfo FindEdge(ViewCastInfo minViewCast, ViewCastInfo maxViewCast)
    {
        float minAngle = minViewCast.angle;
        float maxAngle = maxViewCast.angle;

        Vector3 minPoint = Vector3.zero;
        Vector3 maxPoint = Vector3.zero;
        
        for (int i = 0; i < raycastEdgeResolveInterations; i++)
        {
            float angle = (minAngle + maxAngle) / 2;
            ViewCastInfo newViewCast = ViewCast(angle);
            bool edgeDstThresholdExceeded = Mathf.Abs(minViewCast.distance - newViewCast.distance) > raycastEdgeDistanceThreshold;
            if (newViewCast.hit == minViewCast.hit && !edgeDstThresholdExceeded)
            {
                minAngle = angle;
                minPoint = newViewCast.point;
            }
            else
            {
                maxAngle = angle;
                maxPoint = newViewCast.point;
            }
        }

        return new RayCastObstacleEdgeInfo(minPoint, maxPoint);
    }


    IEnumerator FindTargetWithDelay(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTarget();
        }
    }

    void FindVisibleTarget()
    {
        visibleTargets.Clear();
        // overlapcircleall args = centerpos, radius, layer mask wanted to get.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, currentViewRadius, targetMask);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            Transform target = hitColliders[i].transform;
            Vector3 dirToTarget = (target.position - transform.position).normalized;
            // The half-angle limit is strict, as in Enemy.WithinView.
            if (Vector3.Angle(transform.up, dirToTarget) < viewAngle / 2) // transform.forward => for 2d, uses transform.up instead!
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position);
                // A target counts as visible only if no obstacleMask collider lies on the straight
                // segment to it.
                if (!Physics2D.Raycast(transform.position, dirToTarget, dstToTarget, obstacleMask))
                {
                    visibleTargets.Add(target);
                }
            }
        }
    }

    /// <summary>
    /// Angles run clockwise from +y: 0 gives (0,1) and 90 gives (1,0); a local angle first adds the
    /// transform's z rotation.
    /// </summary>
    public Vector3 DirectionFromAngle(float angleInDegree, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegree += transform.eulerAngles.z;
        }
        return new Vector3(Mathf.Sin(angleInDegree * Mathf.Deg2Rad), Mathf.Cos(angleInDegree * Mathf.Deg2Rad), 0f);
    }

    /// <summary>
    /// Result of one ray: whether it hit, where it ended, how far it went and at which angle.
    /// </summary>
    public struct ViewCastInfo
    {
        public bool hit;
        public Vector3 point;
        public float distance;
        public float angle;

        public ViewCastInfo(bool newHit, Vector3 newPoint, float newDistance, float newAngle)
        {
            hit = newHit;
            point = newPoint;
            distance = newDistance;
            angle = newAngle;
        }
    }

    public struct RayCastObstacleEdgeInfo
    {
        public Vector3 pointA;
        public Vector3 pointB;

        public RayCastObstacleEdgeInfo(Vector3 newPointA, Vector3 newPointB)
        {
            pointA = newPointA;
            pointB = newPointB;
        }
    }

    ViewCastInfo ViewCast(float globalAngle)
    {
        // The angle is an offset from the character's facing; rotating by its negative about z
        // makes positive angles turn clockwise, the same convention as DirectionFromAngle.
        Vector3 dir = Quaternion.AngleAxis(-globalAngle, Vector3.forward) * CharacterManager.instance.direction;
        dir.z = 0;

        // On a hit the ray ends at the obstacle; otherwise the point sits at full radius and the
        // distance equals currentViewRadius.
        if (Physics2D.Raycast(transform.position, dir, currentViewRadius, obstacleMask))
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, currentViewRadius, obstacleMask);
            return new ViewCastInfo(true, hit.point, hit.distance, globalAngle);
        }
        return new ViewCastInfo(false, transform.position + dir * currentViewRadius, currentViewRadius, globalAngle);
    }

}
