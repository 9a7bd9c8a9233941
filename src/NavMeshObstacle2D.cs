/*
 * Mirrors a 2D object as a 3D NavMeshObstacle on a separate cylinder object. Awake creates that
 * object and, when autoScale is set, derives size and center from the Collider2D. Update copies
 * carve, center, size and the projected transform to the obstacle every frame. Enable, disable and
 * destroy are passed on to the obstacle.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshObstacle2D : MonoBehaviour
{

    public Vector2 center;
    public bool carve;
    public NavMeshObstacleShape shape = NavMeshObstacleShape.Box;
    public Vector2 size = Vector2.one;
    public bool autoScale = true;

    private NavMeshObstacle obst;

    Vector3 offset = new Vector3(0f, 0.8f, 0f);

    void Awake()
    {
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        obj.name = "NAVIGATION2D_OBSTACLE";
        obj.transform.position = NavMeshUtils2D.ProjectTo3D(transform.position);
        obj.transform.rotation = Quaternion.Euler(NavMeshUtils2D.RotationTo3D(transform.eulerAngles));
        obst = obj.AddComponent<NavMeshObstacle>();

        if (autoScale)
        {
            // The parent scale per axis (lossy divided by local). The local scale must not
            // be zero on any axis.
            Vector3 parentScale = new Vector3(
                transform.lossyScale.x / transform.localScale.x,
                transform.lossyScale.y / transform.localScale.y,
                transform.lossyScale.z / transform.localScale.z
                );

            // Collider bounds are in world units, and dividing by lossyScale converts them to
            // local units. For example, with lossyScale (2,2,1) and localScale (1,1,1),
            // parentScale is (2,2,1); a bounds width of 4 gives a local size of 2, then a size of
            // 4.
            Vector3 boundsSize = GetComponent<Collider2D>().bounds.size;
            Vector3 localSize = new Vector3(
                boundsSize.x / transform.lossyScale.x,
                boundsSize.y / transform.lossyScale.y,
                boundsSize.z / transform.lossyScale.z
                );

            size = Vector3.Scale(parentScale, localSize);

            // The collider offset is scaled like the size. The fixed offset of (0, 0.8, 0) is
            // divided by the local scale.
            center = Vector3.Scale(parentScale,GetComponent<Collider2D>().offset) + new Vector3(
                offset.x / transform.localScale.x,
                offset.y / transform.localScale.y,
                offset.z / transform.localScale.z
            );
        }

        // Only the NavMeshObstacle is kept, so the cylinder neither collides nor renders.
        Destroy(obst.GetComponent<Collider>());
        Destroy(obst.GetComponent<MeshRenderer>());
    }

    void Update()
    {
        obst.carving = carve;
        obst.center = NavMeshUtils2D.ProjectTo3D(center);
        // The 2D x and y map to the 3D x and z, and the height is fixed at 1.
        obst.size = new Vector3(size.x,1,size.y);
        obst.transform.localScale = new Vector3(transform.localScale.x, 1, transform.localScale.y);
        obst.transform.rotation = Quaternion.Euler(NavMeshUtils2D.RotationTo3D(transform.eulerAngles));
        obst.transform.position = NavMeshUtils2D.ProjectTo3D(transform.position);
    }

    void OnDestroy()
    {
        if (obst)
        {
            Destroy(obst.gameObject);
        }
    }

    void OnEnable()
    {
        if (obst)
        {
            obst.enabled = true;
        }
    }

    void OnDisable()
    {
        if (obst)
        {
            obst.enabled = false;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.localRotation, transform.localScale);
        Gizmos.DrawWireCube(center, size);
    }

    void OnValidate()
    {
        // Forces the box shape whenever the value is edited in the Inspector.
        shape = NavMeshObstacleShape.Box;
    }

    public Vector2 velocity
    {
        get
        {            
            return NavMeshUtils2D.ProjectTo2D(obst.velocity);
        }
    }
}
