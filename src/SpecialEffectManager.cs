using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Shows the low-health overlay only while the health bar is in band 0 or 1, e.g. HP up to 33.
/// </summary>
public class SpecialEffectManager : MonoBehaviour
{

    public GameObject lowHealthSpecialEffect;

    // Start is called before the first frame update
    void Start()
    {
        lowHealthSpecialEffect.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (BarManager.instance.GetHPImageNumber() < 2)
        {
            lowHealthSpecialEffect.SetActive(true);
        }
        else
        {
            lowHealthSpecialEffect.SetActive(false);
        }
        
    }
}
