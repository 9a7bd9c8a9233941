using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the GameManager clock as HH:MM.
/// </summary>
public class TimeDisplay : MonoBehaviour
{
    Text text;
    string time;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Hours under 10 get a leading zero: 7 becomes "07".
        if (GameManager.Instance.hours < 10)
        {
            time = "0" + GameManager.Instance.hours;
        }
        else
        {
            time = "" + GameManager.Instance.hours;
        }

        time += ":";

        if (GameManager.Instance.mins < 10)
        {
            time += "0";
        }
        // Minutes are cut to whole numbers, so 5.9 shows as "05".
        time += (int)GameManager.Instance.mins;

        text.text = time;
    }
}
