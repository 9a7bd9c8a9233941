/*
 * Holds scene-wide default light and cooldown durations in a static instance; RoomLights use them
 * when their own are zero, and negatives become 1.
 */
using UnityEngine;

public class RoomLightManager : MonoBehaviour
{
    public static RoomLightManager instance;

    public float lightDuration;
    public float coolDownDuration;

    private void Awake()
    {
        instance = this;
        if (lightDuration < 0)
        {
            lightDuration = 1;
        }
        if (coolDownDuration < 0)
        {
            coolDownDuration = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
