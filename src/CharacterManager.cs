/*
 * Holds the player character's live stats, flashlight state and facing, exposed through a static
 * instance that enemy states and other scripts read and damage. Awake keeps a single instance and
 * fills in defaults for unset values. TakeDamage, Heal and LoadModel post EventManager
 * notifications about health. Death fades the screen, shows the game-over object and pauses the
 * game. SaveModel and LoadModel convert to and from CharacterModel, a serializable snapshot that
 * nests the inventory's own model.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : MonoBehaviour
{
    public static CharacterManager instance;

    /// <summary>
    /// Snapshot used for saving; vectors are stored as three plain floats in SerializableVector3.
    /// </summary>
    [System.Serializable]
    public struct CharacterModel
    {
        [System.Serializable]
        public struct SerializableVector3
        {
            public float x;
            public float y;
            public float z;
        }

        public Inventory.InventoryModel inventory;

        public float healthPoint;
        public float batteryLife;
        public SerializableVector3 position;
        public SerializableVector3 direction;
        public int currentLevel;

        public bool flashLightOn;
    }

    public GameObject gameOver;
    bool transitionGameOver;
    bool deadAnimationSpawn;
    GameObject playerDead;

    public bool flashLightOn;
    public float movementSpeed;
    public float healthPoint;
    public float batteryLife;
    public float flickerPercentage;
    public float flickerCooldown;
    [HideInInspector]
    public Vector3 direction;
    public Inventory inventory;
    public int currentLevel;

    float wait;

    void Awake()
    {
        // The first instance to wake keeps the static slot; a later duplicate destroys its whole
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        direction = new Vector3(0f, 1f, 0f);
        // Any inspector value of zero or below falls back to a default; flickerCooldown only
        // clamps negatives to zero.
        if (batteryLife <= 0)
        {
            batteryLife = 100f;
        }
        if (healthPoint <= 0)
        {
            healthPoint = 100f;
        }
        if (movementSpeed <= 0)
        {
            movementSpeed = 1f;
        }
        if (flickerPercentage <= 0)
        {
            flickerPercentage = 10f;
        }
        if(flickerCooldown <= 0)
        {
            flickerCooldown = 0f;
        }
        
        flashLightOn = true;
        inventory = GetComponent<Inventory>();

        // This replaces the earlier assignment, so the character starts facing down (0,-1,0).
        direction = new Vector3(0f, -1f, 0f);
        wait = 3f;
    }

    /// <summary>
    /// Passing silent as true changes the flag without playing the toggle sound; TurnOnLight
    /// follows the same rule.
    /// </summary>
    public void TurnOffLight(bool silent = false)
    {
        flashLightOn = false;
        if (silent == false)
        {
            AudioManager.Instance.PlaySFX("torchlight_off");
        }
    }
    public void TurnOnLight(bool silent = false)
    {
        flashLightOn = true;
        if (silent == false)
        {
            AudioManager.Instance.PlaySFX("torchlight_on");
        }
    }

    /// <summary>
    /// Health may drop below zero; any result at or under zero calls Dead. Example: 100 health and
    /// 30 damage leave 70 and post CHARACTER_DAMAGE.
    /// </summary>
    public void TakeDamage(float damage)
    {
        healthPoint -= damage;
        GetComponent<Animator>().SetTrigger("isHit");
        EventSystem.EventManager.Instance.PostNotification(EventSystem.TYPES.CHARACTER_DAMAGE, null);
        PlayHurtSFX();
        if (healthPoint <= 0)
        {
            Dead();
        }
    }

    /// <summary>
    /// Raises health to amount only when current health is below it, so it sets a floor rather than
    /// adding: at 30, Heal(60) gives 60 and returns true; at 80 nothing changes and it returns
    /// false.
    /// </summary>
    public bool Heal(float amount)
    {
        if (healthPoint < amount)
        {
            healthPoint = amount;
            EventSystem.EventManager.Instance.PostNotification(EventSystem.TYPES.CHARACTER_HEAL, null);
            return true;
        }
        return false;
    }

    public void PlayWalkSFX()
    {
        // Integer Random.Range excludes the upper bound, so this picks variant 1, 2 or 3.
        int iRnd = Random.Range(1, 4);
        AudioManager.Instance.PlaySFX("stuart_move" + iRnd);
    }

    public void PlayHurtSFX()
    {
        int iRnd = Random.Range(1, 2);
        AudioManager.Instance.PlaySFX("stuart_hurt" + iRnd);
    }

    public void PlayDeadSFX()
    {
        AudioManager.Instance.PlaySFX("stuart_dead");
    }

    /// <summary>
    /// Shows the game-over object and plays the death sound before pausing through GameManager.
    /// </summary>
    public void Dead()
    {
        GameManager.Instance.FadeScreen();
        gameOver.SetActive(true);
        PlayDeadSFX();
        GameManager.Instance.Pause();
    }

    /// <summary>
    /// Position comes from the transform and the rest from fields; the inventory supplies its own
    /// nested model.
    /// </summary>
    public CharacterModel SaveModel()
    {
        return new CharacterModel
        {
            batteryLife = this.batteryLife,
            healthPoint = this.healthPoint,
            currentLevel = this.currentLevel,
            position = new CharacterModel.SerializableVector3 { x = this.transform.position.x, y = this.transform.position.y, z = this.transform.position.z },
            direction = new CharacterModel.SerializableVector3 { x = this.direction.x, y = this.direction.y, z = this.direction.z },
            inventory = this.inventory.SaveModel(),
            flashLightOn = this.flashLightOn,
        };
    }

    public void LoadModel(CharacterModel model)
    {
        this.batteryLife = model.batteryLife;
        this.healthPoint = model.healthPoint;
        // Posts the same event TakeDamage posts, after health is restored, but without hit
        // animation or sound.
        EventSystem.EventManager.Instance.PostNotification(EventSystem.TYPES.CHARACTER_DAMAGE, null);
        this.currentLevel = model.currentLevel;

        this.direction = new Vector3 { x = model.direction.x, y = model.direction.y, z = model.direction.z };
        this.transform.position = new Vector3 { x = model.position.x, y = model.position.y, z = model.position.z };

        this.inventory.LoadModel(model.inventory);

        this.flashLightOn = model.flashLightOn;
        // flashLightOn is already set from the model; the light is then switched through
        // GamePlayButtonControls on the GameManager object rather than directly.
        if (flashLightOn == true)
        {
            GameManager.Instance.gameObject.GetComponent<GamePlayButtonControls>().TurnOnLight();
        }
        else
        {
            GameManager.Instance.gameObject.GetComponent<GamePlayButtonControls>().TurnOffLight();
        }
    }

}
