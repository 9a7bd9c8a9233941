/*
 * Runs one enemy as a state machine over four BaseState components. Each unpaused frame it checks
 * the transition rules for the active state, lets that state update, then passes the enemy's view
 * direction to the Animator and flips the sprite. Every transition goes through ChangeState, so
 * the old state's Exit runs before the new state's Enter. A trigger tagged RoomLight forces hiding
 * from any other state, and hiding ends when the hide state's timer runs out.
 */
using UnityEngine;
using UnityEngine.Events;

public class CZBehaviour : MonoBehaviour
{
    public CZIdle idle;
    public ChaseState chase;
    public AttackState attack;
    public HideState hide;

    public enum States
    {
        IDLE,
        CHASE,
        HIDE,
        ATTACK,
        MAX_STATES
    }

    /// <summary>
    /// Indexed by the States enum, so the enum order and MAX_STATES set the array layout;
    /// MAX_STATES is a count, not a state.
    /// </summary>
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
        states[(int)States.ATTACK] = attack;
        states[(int)States.HIDE] = hide;

        // The state chosen in the Inspector is entered once here; after that, states are entered
        // only through ChangeState.
        states[(int)activeState].Enter(gameObject);
        enemyInfo = GetComponent<Enemy>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, neither transitions nor state updates run, so state timers stop counting
        // down.
        if (GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }


        StateConditions();
        states[(int)activeState].UpdateState(gameObject);
        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);

        if (enemyInfo.view.x > 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    void ChangeState(States nextState)
    {
        states[(int)activeState].Exit(gameObject);
        activeState = nextState;
        states[(int)activeState].Enter(gameObject);
    }

    void StateConditions()
    {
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

                    // Squared distances avoid a square root; with attackRange 2 the switch happens
                    // below a squared distance of 4.
                    if (distSqr < enemyInfo.attackRange * enemyInfo.attackRange)
                    {
                        ChangeState(States.ATTACK);
                    }

                    // LostSight also refreshes the chase destination while the player is still
                    // within view radius.
                    if (chase.LostSight(transform.gameObject))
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

                    // Uses strictly greater, so at exactly attackRange the enemy stays in attack.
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
        // The trigger fires every physics step, and the check keeps it from re-entering HIDE and
        // restarting its timer.
        if (collider.tag == "RoomLight" && activeState != States.HIDE)
        ChangeState(States.HIDE);    
     }
}
