/*
 * Runs an enemy's attack state. On entry it halts the enemy's nav agent and copies attack timing
 * and damage from the Enemy component. Each update turns the enemy toward the player and deals
 * damage whenever a countdown runs out. On exit it lets the agent move again.
 */
using UnityEngine;

public class AttackState : BaseState
{
    private float timeBetweenAttacks;
    private float attackCooldown;
    private float attackDamage;
    public string attackSFXName;

    public override void Enter(GameObject go)
    {
        go.GetComponent<Enemy>().agent2D.isStopped = true;
        timeBetweenAttacks = go.GetComponent<Enemy>().attackSpeed;
        // The countdown starts at a full period, so the first hit lands one attackSpeed after
        // entering rather than at once.
        attackCooldown = timeBetweenAttacks;
        attackDamage = go.GetComponent<Enemy>().attackDamage;
        go.GetComponent<Animator>().SetInteger("State", 2);
    }

    public override void UpdateState(GameObject go)
    {
        go.GetComponent<Enemy>().view = (CharacterManager.instance.transform.position - transform.position).normalized;

        // Example: attackSpeed 1.5 deals attackDamage roughly every 1.5 seconds; the countdown is
        // reset, not carried over, so time past zero is dropped.
        attackCooldown -= Time.deltaTime;
        if (attackCooldown < 0f)
        {
            AudioManager.Instance.PlaySFX(attackSFXName);
            CharacterManager.instance.TakeDamage(attackDamage);
            attackCooldown = timeBetweenAttacks;
        }
    }

    public override void Exit(GameObject go)
    {
        go.GetComponent<Enemy>().agent2D.isStopped = false;
    }
}
