/*
 * Runs one enemy as a state machine with idle, chase, cower, hide and attack states, driven each
 * frame after a pause check and a flashlight check. The flashlight check can push the enemy into
 * cowering from any state except hiding. It refreshes the cower timer for as long as the light
 * stays on the enemy, so cowering ends cowerDuration seconds after the light leaves. A RoomLight
 * trigger forces hiding, and each change goes through ChangeState so Exit runs before Enter.
 */
using UnityEngine;
using UnityEngine.Events;

public class NZBehaviour : MonoBehaviour
{
    /// <summary>
    /// Layer used by the flashlight raycast, so the colliders the ray must hit have to be on it.
    /// </summary>
    [SerializeField]
    LayerMask enemyLayer;

    public NZIdle idle;
    public ChaseState chase;
    public CowerState cower;
    public AttackState attack;

    public HideState hide;

    public enum States
    {
        IDLE,
        CHASE,
        COWER,      
        HIDE,
        ATTACK,
        MAX_STATES
    }

    BaseState[] states;

    public States activeState;

    Enemy enemyInfo;
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        states = new BaseState[(int)States.MAX_STATES];
        states[(int)States.IDLE] = idle;
        states[(int)States.CHASE] = chase;
        states[(int)States.COWER] = cower;
        states[(int)States.ATTACK] = attack;
        states[(int)States.HIDE] = hide;

        states[(int)activeState].Enter(gameObject);
        enemyInfo = GetComponent<Enemy>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            // Pausing stops the navigation agent as well as the state logic; resuming skips the
            // agent while it is disabled, which happens during hiding.
            GetComponent<NavMeshAgent2D>().Pause(true);
            return;
        }
        else
        {
            if (GetComponent<NavMeshAgent2D>().enabled)
            {
                GetComponent<NavMeshAgent2D>().Pause(false);
            }
        }

        StateConditions();
        states[(int)activeState].UpdateState(gameObject);
        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);
    }

    void ChangeState(States nextState)
    {
        states[(int)activeState].Exit(gameObject);
        activeState = nextState;
        states[(int)activeState].Enter(gameObject);
    }

    void StateConditions()
    {
        // Runs before the switch, so a cower set here is already the active state when the switch
        // checks transitions in the same frame.
        PlayerLightHitZombie();

        switch(activeState)
        {
            case States.IDLE:            
            {
                    if (enemyInfo.WithinView(player))
                    {
                        ChangeState(States.CHASE);
                    }
            }
                break;
            case States.CHASE:
                {
                    Vector3 targetPosition = player.transform.position;
                    Vector3 enemyPosition = transform.position;
                    float distSqr = (targetPosition - enemyPosition).sqrMagnitude;

                    if (distSqr < enemyInfo.attackRange * enemyInfo.attackRange)
                    {
                        ChangeState(States.ATTACK);
                    }

                    if (chase.LostSight(transform.gameObject))
                    {
                        ChangeState(States.IDLE);
                    }
                }
                break;
            case States.COWER:
                {
                    // The timer is refreshed while the light is on the enemy, so this fires only
                    // once the light has been off long enough.
                    if(cower.cowerTimer < 0)
                    {
                        ChangeState(States.IDLE);
                    }
                }
                break;
            case States.ATTACK:
                {
                    Vector3 targetPosition = player.transform.position;
                    Vector3 enemyPosition = transform.position;
                    float distSqr = (targetPosition - enemyPosition).sqrMagnitude;

                    if (distSqr > enemyInfo.attackRange * enemyInfo.attackRange)
                    {
                        ChangeState(States.CHASE);
                    }          
                }
                break;
            case States.HIDE:
                {
                    if (hide.HideTimer < 0)
                    {
                        ChangeState(States.IDLE);
                    }
                }
                break;
        }
    }

     private void OnTriggerStay2D (Collider2D collider)
     {
        if (collider.tag == "RoomLight" && activeState != States.HIDE)
        ChangeState(States.HIDE);    
     }

    void PlayerLightHitZombie()
    {
        // Nothing happens with no battery, with the flashlight off, or while hiding.
        if (CharacterManager.instance.batteryLife <= 0 || activeState == States.HIDE || !CharacterManager.instance.flashLightOn)
            return;

        Vector3 directionToEnemy = transform.position - player.transform.position;
        float viewRadius = player.GetComponent<FieldOfView>().currentViewRadius;
        float distSqr = directionToEnemy.sqrMagnitude;

        if (distSqr <= viewRadius * viewRadius)
        {
            float viewAngle = player.GetComponent<FieldOfView>().viewAngle;


            // The enemy must lie within half the flashlight angle of the character's facing; with
            // viewAngle 90 that is within 45 degrees.
            if (Vector2.Angle(CharacterManager.instance.direction, directionToEnemy.normalized) <= viewAngle * .5f)
            {
                // A negative dot means the enemy faces back toward the player: facing (1,0) and
                // enemy view (-1,0) give -1, so it reacts, while an enemy facing away does not.
                if (Vector2.Dot(CharacterManager.instance.direction, GetComponent<Enemy>().view) < 0)
                {
                    // The ray starts at the character, runs at most viewRadius toward this enemy
                    // and hits only enemyLayer.
                    RaycastHit2D hit = Physics2D.Raycast(CharacterManager.instance.transform.position, directionToEnemy.normalized, viewRadius, enemyLayer.value);

                    if (hit)
                    {
                        // The hit collider must sit on a child of this enemy; comparing its parent
                        // confirms the light reached this enemy and not another one in between.
                        if (hit.collider.transform.parent.gameObject == gameObject)
                        {
                            if (activeState != States.COWER)
                            {
                                ChangeState(States.COWER);
                            }

                            cower.cowerTimer = GetComponent<Enemy>().cowerDuration;
                            // Turns the enemy to face the player, opposite to the direction from
                            // player to enemy.
                            GetComponent<Enemy>().view = (directionToEnemy * -1).normalized;
                        }
                    }
                }
            }
        }
    }
}
