/*
 * Fills each child slot with the matching save's date, time, health and battery, and disables the
 * button of any slot that has no save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSaveData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i<transform.childCount; i++) 
        { 
            if (i < Save.saveDatas.Count)
            {
                string timestamp = Save.saveDatas[i].lastSavedDate.ToShortDateString() + " " + 
                    Save.saveDatas[i].lastSavedDate.ToShortTimeString();

                // Each child needs both a Text and a Button component. Battery is cast to a whole
                // number, while health is shown as stored.
                transform.GetChild(i).GetComponent<Text>().text = timestamp +
                    "   Health: " + Save.saveDatas[i].playerHealth +
                    "%   Battery: " + (int)Save.saveDatas[i].playerBatteryLife + "%";
            }
            else
            {
                transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
        }
    }
}
