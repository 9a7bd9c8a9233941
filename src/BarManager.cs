/*
 * Turns the character's live health and battery values into stepped bar sprites every frame. Start
 * fixes the maxima and the span of value each sprite covers. Update divides the current values
 * from CharacterManager by those spans, rounds up, and picks a sprite by the resulting index. The
 * indexes stay readable through the getters, and SpecialEffectManager shows its low-health overlay
 * whenever the HP index is below 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarManager : MonoBehaviour
{
    // Singleton
    public static BarManager instance;

    // Components
    public GameObject healthBar;
    public GameObject batteryBar;

    // Index of Images of battery and hp
    private int hpImageNumber;
    private int battImageNumber;

    // total sprite element
    private int numberOfImageForHP;
    private int numberOfImageForBattery;

    //determine range of update for bar
    private int rangeForHP;
    private int rangeForBattery;

    private float maxHP;
    private float maxBattery;

    // Start is called before the first frame update
    void Start()
    {
        // The first instance to run Start becomes the shared one; any later instance destroys its
        // own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        hpImageNumber = 1;
        battImageNumber = 1;
        numberOfImageForHP = 3;
        numberOfImageForBattery = 4;

        maxHP = 100;
        maxBattery = 100;
        // Integer division: 100 / 3 gives 33 for HP and 100 / 4 gives 25 for battery, so a full
        // 100 HP rounds up to index 4, not 3.
        rangeForHP = (int)maxHP / numberOfImageForHP;
        rangeForBattery = (int)maxBattery / numberOfImageForBattery;
    }

    // Update is called once per frame
    void Update()
    {
        // Rounding up means any value above zero shows at least the first step: 20 HP is ceil(20 /
        // 33) = 1 and 34 HP is ceil(1.03) = 2. An index outside 0 to 4 matches no case below and
        // leaves the current sprite in place.
        hpImageNumber = (int)Mathf.Ceil(CharacterManager.instance.healthPoint / (float)(rangeForHP));
        battImageNumber = (int)Mathf.Ceil(CharacterManager.instance.batteryLife / (float)(rangeForBattery));
         
        // Higher indexes load lower-numbered sprite files. Indexes 3 and 4 share one sprite
        // because 100 HP reaches index 4 with a 33-point span.
        switch (hpImageNumber)
        {
            case 0:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health4");
                break;
            case 1:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health3");
                break;
            case 2:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health2");
                break;
            case 3:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health1");
                break;
            case 4:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health1");
                break;
        

        }

        // Battery spans are exactly 25, so 100 gives index 4 and 0 gives index 0, each with its
        // own sprite.
        switch (battImageNumber)
        {
            case 0:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery5");
                break;
            case 1:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery4");
                break;
            case 2:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery3");
                break;
            case 3:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery2");
                break;
            case 4:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery1");
                break;
        }


    }

    public int GetHPImageNumber()
    {
        return hpImageNumber;
    }

    public int GetBatteryImageNumber()
    {
        return battImageNumber;
    }

}
