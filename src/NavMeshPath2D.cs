/*
 * Holds a 2D navigation path as its corner points and status.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshPath2D
{

   
    public Vector2[] corners;
    public NavMeshPathStatus status;
}
