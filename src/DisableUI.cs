/*
 * Freezes or restores player input. Disable recenters the joystick, stops its knob from receiving
 * touches, sets JoyControl's pause flag so drags are ignored, and turns off the listed buttons;
 * Enable undoes all of this except the recentering.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableUI : MonoBehaviour
{
    public Button[] uiToDisable;
    public JoyControl joyControl;

    public void Disable()
    {
        joyControl.ReturnOrigin();
        joyControl.joystick_FG.GetComponent<Image>().raycastTarget = false;
        joyControl.pause = true;

        foreach (Button ui in uiToDisable)
        {
            ui.interactable = false;
        }
    }
    public void Enable()
    {
        joyControl.joystick_FG.GetComponent<Image>().raycastTarget = true;
        joyControl.pause = false;
        foreach (Button ui in uiToDisable)
        {
            ui.interactable = true;
        }
    }
}
