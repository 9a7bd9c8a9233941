/*
 * Keeps walking the enemy toward the character's position, reading that position again once per
 * second and playing one of two idle sounds each time.
 */
using UnityEngine;
using UnityEngine.Events;

public class CZIdle : BaseState
{
    Enemy enemy;

    float timeBetweenSearch;

    void Awake()
    {
        
    }

    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();
        enemy.agent2D.destination = CharacterManager.instance.transform.position;
        enemy.agent2D.speed = enemy.maxSpeed;

        go.GetComponent<Animator>().SetInteger("State", 0);
        // Starts the one-second countdown that UpdateState uses.
        timeBetweenSearch = 1f ;
    }

    public override void Exit(GameObject go)
    {
        enemy.agent2D.destination = enemy.transform.position;
    }

    public override void UpdateState(GameObject go)
    {
        enemy.view = enemy.agent2D.velocity.normalized;

        Debug.Log(enemy.agent2D.hasPath);
        
        // Sets the Animator to the walking value 1 while the agent still has distance to cover,
        // and skips the call if it is already 1.
        if(enemy.agent2D.remainingDistance > enemy.agent2D.stoppingDistance)
        {
            if(go.GetComponent<Animator>().GetInteger("State") != 1)
            {
                go.GetComponent<Animator>().SetInteger("State", 1);
            }
           
        }
          
        timeBetweenSearch -= Time.deltaTime;

        //After an amount of time, the enemy can attempt to go after the player's new position
        if (timeBetweenSearch <= 0)
        {
            // The int overload of Random.Range excludes its maximum, so this picks 1 or 2.
            int sfxID = Random.Range(1, 3);
            AudioManager.Instance.PlaySFX3D("zombie_blind_idle" + sfxID, transform.position, 1, 15f);

            timeBetweenSearch = 1f;
            enemy.agent2D.destination = CharacterManager.instance.transform.position;
        }
    }
}
