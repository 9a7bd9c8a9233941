/*
 * Winds up for chargeDuration seconds while aiming at the player, then disables the navigation
 * agent and pushes the Rigidbody2D along the last aim every frame. Any collision restarts the
 * wind-up. A collision with the player during a charge also plays a sound and deals attackDamage.
 */
using UnityEngine;

public class RampState : BaseState
{
    public float chargeDuration;
    float chargeTimer;
    public float rampSpeed;

    GameObject player;
    Enemy enemy;
    bool charging;

    public override void Enter(GameObject go)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = go.GetComponent<Enemy>();
        chargeTimer = chargeDuration;
        charging = false;

        go.GetComponent<Animator>().SetInteger("State", 4);
    }

    public override void Exit(GameObject go)
    {
        enemy.GetComponent<Rigidbody2D>().isKinematic = false;
        // Places the agent at the current position before turning it back on, since the body moved
        // under physics while the agent was off.
        enemy.agent2D.Warp(enemy.transform.position);
        enemy.agent2D.enabled = true;
    }
    
    // Update is called once per frame
    public override void UpdateState(GameObject go)
    {
        Vector3 targetDirection = player.transform.position - go.transform.position;

        // Force is added every frame while charging, so speed builds until a collision resets
        // chargeTimer.
        if(chargeTimer < 0)
        {
            Vector3 direction = enemy.view;

            enemy.agent2D.enabled = false;
            enemy.GetComponent<Rigidbody2D>().isKinematic = false;
            enemy.GetComponent<Rigidbody2D>().AddForce(direction * rampSpeed);
            charging = true;
        }
        else
        {
            chargeTimer -= Time.deltaTime;                       
            // The facing follows the player only during the wind-up, so the charge runs in the
            // direction held when the timer ran out.
            enemy.view = targetDirection.normalized;
            charging = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.CompareTag("Player") && charging)
        {
            AudioManager.Instance.PlaySFX("zombie_boss_attack");
            CharacterManager.instance.TakeDamage(enemy.attackDamage);
            chargeTimer = chargeDuration;

        }
        else
        {
            chargeTimer = chargeDuration;
        }
    }
}
