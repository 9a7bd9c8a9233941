/*
 * Drives a boss enemy through idle, ramp and cower states, keeping one BaseState component per
 * state in an array indexed by the States enum. On each unpaused frame, StateConditions decides
 * transitions first. The active state's UpdateState then runs, and the animator and sprite flip
 * follow the Enemy view vector. The player's flashlight forces cowering when its beam reaches the
 * boss, idle switches to ramp when the player enters the enemy's view, and ramp falls back to idle
 * after a blocked collision.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BossBehaviour : MonoBehaviour
{
    public enum States
    {
        IDLE,
        RAMP,
        COWER,

        // used to get number of states. JUST LEAVE IT THERE! (auto add incremental to previous rather than typing '= x')
        MAX_STATES
    };

    [SerializeField]
    private LayerMask enemyLayer;

    public IdleState idle;
    public CowerState cower;
    public RampState ramp;

    BaseState[] states;
    public States activeState;

    Enemy enemyInfo;
    GameObject player;

    // Use this for initialization
    void Start()
    {
        // MAX_STATES is the last enum member, so its value is the state count, 3, and sizes the
        // array.
        states = new BaseState[(int)States.MAX_STATES];
        states[(int)States.IDLE] = idle;
        states[(int)States.RAMP] = ramp;
        states[(int)States.COWER] = cower;
        // Enters the initial state chosen for activeState in the inspector.
        states[(int)activeState].Enter(gameObject);

        enemyInfo = GetComponent<Enemy>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }

        // Transitions are decided before the update, so a newly entered state gets updated in the
        // same frame.
        StateConditions();

        states[(int)activeState].UpdateState(this.gameObject);
        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);
        // The sprite flips when view points right (x > 0); a zero or negative x leaves it
        // unflipped.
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
        Debug.Log(nextState);

        // Exit runs before activeState changes and Enter runs after it; calling this with the
        // current state exits and re-enters it, which StateConditions avoids for COWER.
        states[(int)activeState].Exit(this.gameObject);

        activeState = nextState;

        states[(int)activeState].Enter(this.gameObject);
    }

    void StateConditions()
    {
        // check if player is within cowering range
        Vector3 dist = transform.position - player.transform.position;
        float viewRadius = player.GetComponent<FieldOfView>().currentViewRadius;

        // Cowering needs a lit flashlight with battery left and the boss inside the beam's current
        // radius; comparing squared distances avoids a square root.
        if (CharacterManager.instance.batteryLife > 0 && CharacterManager.instance.flashLightOn)
        {
            if (dist.sqrMagnitude <= viewRadius * viewRadius)
            {
                // CHECK FOR ANGLE THAT PLAYER IS FACING, UNITY ANGLE AXIS
                float viewAngle = player.GetComponent<FieldOfView>().viewAngle;
                // dist points from player to boss, so the first test keeps the boss within half
                // the beam angle of the player's facing; the negative dot product requires the
                // boss to face roughly against that facing, toward the player.
                if (Vector2.Angle(CharacterManager.instance.direction, dist.normalized) <= viewAngle * 0.5f && Vector2.Dot(CharacterManager.instance.direction, GetComponent<Enemy>().view) < 0f)
                {
                    // check if theres a raycast hit between player & enemy
                    RaycastHit2D hit = Physics2D.Raycast(player.transform.position, CharacterManager.instance.direction, viewRadius);
                    // The first collider along the beam has to belong to this boss, so an obstacle
                    // in front of it blocks the light.
                    if (hit)
                    {
                        // The equality matches only when enemyLayer holds exactly this collider's
                        // single layer bit, and the collider must sit on a direct child of this
                        // boss.
                        if ((1 << hit.collider.gameObject.layer) == enemyLayer && hit.collider.transform.parent.gameObject == gameObject)
                        {
                            if (activeState != States.COWER)
                            {
                                ChangeState(States.COWER);
                            }
                            // The timer is refilled on every lit frame, so cowering lasts
                            // cowerDuration after the beam leaves; the boss is also turned to face
                            // the player.
                            cower.cowerTimer = GetComponent<Enemy>().cowerDuration;
                            GetComponent<Enemy>().view = (player.transform.position - transform.position).normalized;
                        }
                    }
                }
            }
        }

        // RAMP has no exit here; it leaves only through the flashlight check above or a blocked
        // collision.
        switch (activeState)
        {
            case States.IDLE:
                if (enemyInfo.WithinView(player))
                {
                    ChangeState(States.RAMP);
                }
                break;
            case States.COWER:
                if (cower.cowerTimer < 0)
                {
                    ChangeState(States.IDLE);
                }

                break;
        }
    }

    /// <summary>
    /// While ramping, any collision casts a ray from the boss toward the player; if the first thing
    /// hit isn't tagged Player, the charge counts as blocked and the boss returns to idle.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        // change state to idle if something other than the player blocks the way
        if (activeState == States.RAMP)
        {
            Vector2 dir = (player.transform.position - transform.position).normalized;

            RaycastHit2D hit = Physics2D.Raycast(transform.position, dir);
            if (hit)
            {
                if (hit.collider.tag != "Player")
                {
                    ChangeState(States.IDLE);
                }
            }
        }
    }
}
