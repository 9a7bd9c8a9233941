/*
 * Drives the on-screen action buttons. Each frame it casts a ray along the character's facing
 * direction, highlights the first interactable or room light it finds, and drains battery while
 * the flashlight is on and the game runs. Interaction then acts on whatever the last ray hit, and
 * LightSwitch flips the flashlight in both CharacterManager and this component's own flashlight
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayButtonControls : MonoBehaviour
{

    /// <summary>
    /// Mirrors whether the flashlight is on. It starts true, so battery drain begins on the first
    /// frame.
    /// </summary>
    private bool lightToggler;

    public GameObject flashlight;

    public GameObject character;

    public float raycastDistance;
    public LayerMask interactableMask;
    public LayerMask lightMask;

    /// <summary>
    /// This rate is added to battery life each second, so a negative rate lowers it. Drain stops
    /// once battery is no longer above 0.
    /// </summary>
    public float batteryDrainRate;

    /// <summary>
    /// The last ray result, kept between frames so the previous target can be unglowed before the
    /// next cast.
    /// </summary>
    private RaycastHit2D hit;

    // Start is called before the first frame update
    void Start()
    {
        lightToggler = true;
    }

    // Update is called once per frame
    void Update()
    {
        RayCasting();
        if (lightToggler && CharacterManager.instance.batteryLife > 0
            && GameManager.Instance.State == GameManager.GameState.RUN)
        {
            CharacterManager.instance.batteryLife += batteryDrainRate * Time.deltaTime;
        }
    }

    private float GetMinY(Image image)
    {
        return image.rectTransform.position.y - image.rectTransform.sizeDelta.y;
    }

    private float GetMinX(Image image)
    {
        return image.rectTransform.position.x - image.rectTransform.sizeDelta.x;
    }

    private float GetMaxY(Image image)
    {
        return image.rectTransform.position.y + image.rectTransform.sizeDelta.y;
    }

    private float GetMaxX(Image image)
    {
        return image.rectTransform.position.x + image.rectTransform.sizeDelta.x;
    }


    public void LightSwitch()
    {
        if (lightToggler)
        {
            CharacterManager.instance.TurnOffLight(false);
            TurnOffLight();
        }
        else if (!lightToggler)
        {
            CharacterManager.instance.TurnOnLight(false);
            TurnOnLight();
        }
    }

    public void TurnOnLight()
    {
        flashlight.SetActive(true);
        lightToggler = true;
    }

    public void TurnOffLight()
    {
        flashlight.SetActive(false);
        lightToggler = false;
    }

    private void RayCasting()
    {
        // This is an exact comparison: a hit counts only when the mask holds that single layer, so
        // a mask with several layers matches nothing.
        if (hit)
        {
            if (1 << hit.transform.gameObject.layer == (int)interactableMask)
            {
                hit.transform.gameObject.GetComponent<InteractableObject>().Unglow();
            }
            else if (1 << hit.transform.gameObject.layer == (int)lightMask)
            {
                Debug.Log(hit.transform.name);
                hit.transform.gameObject.GetComponent<RoomLight>().Unglow();
            }
        }

        // Starting one direction vector behind the character keeps objects pressed right against
        // it inside the ray.
        Vector3 characterCenterPoint = CharacterManager.instance.transform.position;
        characterCenterPoint -= CharacterManager.instance.direction;
        hit = Physics2D.Raycast(characterCenterPoint,
            CharacterManager.instance.direction,
            raycastDistance, interactableMask);

        // Interactables take priority; room lights are tried only when no interactable lies on the
        // ray.
        if (!hit)
        {
            hit = Physics2D.Raycast(characterCenterPoint, CharacterManager.instance.direction, raycastDistance, lightMask);
        }

        if (hit)
        {
            if (1 << hit.transform.gameObject.layer == (int)interactableMask)
            {
                hit.transform.gameObject.GetComponent<InteractableObject>().Glow();
            }
            else if (1 << hit.transform.gameObject.layer == (int)lightMask)
            {
                hit.transform.gameObject.GetComponent<RoomLight>().Glow();
            }
        }
    }

    public void Interaction()
    {

        // Uses the hit from this frame's Update, so it acts on the object that is currently
        // glowing.
        if (hit)
        {
            if (1 << hit.transform.gameObject.layer == (int)interactableMask)
            {
                hit.transform.gameObject.GetComponent<InteractableObject>().Interact();
            }
            else if (1 << hit.transform.gameObject.layer == (int)lightMask)
            {
                hit.transform.gameObject.GetComponent<RoomLight>().interact();
            }
        }



    }
}
