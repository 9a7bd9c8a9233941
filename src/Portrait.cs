/*
 * Drives a portrait's Animator from game events. Damage and heal events set a low-health or idle
 * state, and nearby-enemy counts set fear or idle. Update fires a random idle animation every
 * timeBetweenIdle seconds unless health is low.
 */
using UnityEngine;
using EventSystem;

[RequireComponent(typeof(Animator))]
public class Portrait : MonoBehaviour
{
    private enum PORTRAIT_STATES
    {
        IDLE,
        FEAR,
        LOW_HEALTH
    }

    private Animator anim;
    private float time;
    private PORTRAIT_STATES state;

    private void Awake()
    {
        anim = GetComponent<Animator>();  
    }

    void Start()
    {
        state = PORTRAIT_STATES.IDLE;
        EventManager.Instance.AddListener(TYPES.CHARACTER_DAMAGE,HealthChanges);
        EventManager.Instance.AddListener(TYPES.CHARACTER_HEAL, HealthChanges);
        EventManager.Instance.AddListener(TYPES.ENEMY_AMOUNT_CLOSEBY, EnemyClose);
    }

    void Update()
    {
        // The idle timer also runs in FEAR; only LOW_HEALTH stops it.
        if(state != PORTRAIT_STATES.LOW_HEALTH)
        {
            time += Time.deltaTime;
            if (time >= timeBetweenIdle)
            {
                anim.SetTrigger(Animator.StringToHash("Idle"));
                // The int overload of Random.Range excludes 2, so IdleChoice is 0 or 1.
                anim.SetFloat(Animator.StringToHash("IdleChoice"), Random.Range(0, 2));
                time = 0;
            }
        }
    }

    void HealthChanges(object obj)
    {
        // Health of 30 or less counts as low. At 31 the state returns to IDLE even while enemies
        // are near.
        if (CharacterManager.instance.healthPoint <= 30)
        {
            state = PORTRAIT_STATES.LOW_HEALTH;
        }
        else
        {
            state = PORTRAIT_STATES.IDLE;
        }
        // The state is sent as its enum position: IDLE 0, FEAR 1, LOW_HEALTH 2.
        anim.SetInteger(Animator.StringToHash("State"), (int)state);
    }

    void EnemyClose(object obj)
    {
        // Low health outranks fear, so enemy counts are ignored until a health event lifts health
        // above 30.
        if(state == PORTRAIT_STATES.LOW_HEALTH)
        {
            return;
        }

        // The payload must be a boxed int. A count of 3 gives FEAR, and 0 gives IDLE.
        int amount = (int)obj;
        if (amount > 0)
        {
            state = PORTRAIT_STATES.FEAR;
        }
        else
        {
            state = PORTRAIT_STATES.IDLE;
        }
        anim.SetInteger(Animator.StringToHash("State"), (int)state);
    }

    public float timeBetweenIdle;
}
