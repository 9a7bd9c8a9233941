/*
 * Each frame, posts the number of colliders on enemyLayer within radius as an ENEMY_AMOUNT_CLOSEBY
 * event; an enemy with several such colliders is counted more than once.
 */
using UnityEngine;

public class EnemyCloseBy : MonoBehaviour
{
    public LayerMask enemyLayer;
    public Vector3 debugUp;
    public float radius;
    private void Update()
    {
        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, radius, enemyLayer.value);

        EventSystem.EventManager.Instance.PostNotification(EventSystem.TYPES.ENEMY_AMOUNT_CLOSEBY, enemies.Length);

    }

    private void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, debugUp, Color.red, radius);
    }
}
