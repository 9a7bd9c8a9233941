/*
 * Keeps a trigger at a fixed distance in front of the character. It highlights interactables or
 * room lights while they overlap the trigger and removes the highlight when they leave.
 */
using UnityEngine;

public class GlowObjectCloseBy : MonoBehaviour
{
    // Variables
    public LayerMask objectLayer;
    public LayerMask lightLayer;
    public float dist;

    void Awake()
    {
        // The length of the offset placed in the editor becomes the fixed distance.
        dist = transform.localPosition.magnitude;
    }

    // Update is called once per frame
    void Update()
    {
        // Follows CharacterManager.direction, which JoyControl sets from the joystick.
        transform.localPosition = CharacterManager.instance.direction.normalized * dist;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        int triggerObjectLayer = 1 << collision.gameObject.layer;
        // This is a bitwise test, so each mask may hold several layers. A layer present in both
        // masks is treated as an object only.
        if ((triggerObjectLayer & objectLayer.value) != 0)
        {
            InteractableObject io = collision.GetComponent<InteractableObject>();
            if (io)
            {
                io.Glow();
            }
        }
        else if ((triggerObjectLayer & lightLayer.value) != 0)
        {
            RoomLight roomLight = collision.GetComponent<RoomLight>();
            if (roomLight)
            {
                roomLight.Glow();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        int triggerObjectLayer = 1 << collision.gameObject.layer;
        if ((triggerObjectLayer & objectLayer.value) != 0)
        {
            InteractableObject io = collision.GetComponent<InteractableObject>();
            if (io)
            {
                io.Unglow();
            }
        }
        else if ((triggerObjectLayer & lightLayer.value) != 0)
        {
            RoomLight roomLight = collision.GetComponent<RoomLight>();
            if (roomLight)
            {
                roomLight.Unglow();
            }
        }
    }
}
