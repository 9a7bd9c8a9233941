/*
 * Turns a touch drag on the on-screen joystick into the character's facing direction and movement.
 * BeginDrag records which finger started the drag. OnDragging follows that finger, moves the knob
 * and writes the normalized direction to CharacterManager. FixedUpdate pushes the Rigidbody2D and
 * feeds the animator, and ReturnOrigin recenters the knob and stops movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoyControl : MonoBehaviour
{

    public GameObject character;

    //Joystick Components
    public GameObject joystick_FG;
    public GameObject joystick_BG;

    private Vector3 direction;
    /// <summary>
    /// Screen pixels per canvas reference unit. A 1920-wide screen over a 960 reference gives 2, so
    /// a 200-unit-wide background has a 200-pixel radius.
    /// </summary>
    private float resolutionRatioWidth;
    private bool isMoving;

    public bool pause;

    //animation
    Animator anim;

    /// <summary>
    /// The finger ID of the touch that began the drag; other touches are ignored.
    /// </summary>
    private int pointerId;

    // Start is called before the first frame update
    private void Start()
    {
        resolutionRatioWidth = (float)Screen.width / GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution.x;
        direction = Vector3.up;
        pause = false;
        anim = character.GetComponent<Animator>();

    }

    #region joystickFunction
    public void BeginDrag(BaseEventData data)
    {
        PointerEventData pointer = (PointerEventData)data;
        pointerId = pointer.pointerId;
    }

    public void OnDragging()
    {

        Touch theTouch = new Touch();
        // -1 marks "not found" because no real touch has that ID. The drag is ignored when the
        // finger is no longer among the current touches.
        theTouch.fingerId = -1;
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == pointerId)
            {
                theTouch = touch;
                break;
            }
        }

        if (theTouch.fingerId == -1)
        {
            return;
        }

        Vector3 newPosition = new Vector3(theTouch.position.x, theTouch.position.y, 1);
        if (pause)
            return;
        float distance = Vector2.Distance(newPosition, joystick_BG.GetComponent<RectTransform>().position);
        // Inside the radius the knob follows the finger. Outside it, the offset is clamped to the
        // radius and the knob sits on the rim in the finger's direction.
        if (distance < (joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2) * resolutionRatioWidth)
        {
            joystick_FG.GetComponent<RectTransform>().position = newPosition;
            direction = newPosition - joystick_BG.transform.position;
            direction = Vector3.ClampMagnitude(direction, (joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2) * resolutionRatioWidth);
        }
        else
        {
            direction = newPosition - joystick_BG.transform.position;
            direction = Vector3.ClampMagnitude(direction, (joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2) * resolutionRatioWidth);
            joystick_FG.GetComponent<RectTransform>().position = joystick_BG.GetComponent<RectTransform>().position + direction;
        }
        // Dropping depth before normalizing keeps the direction flat in the 2D plane.
        direction.z = 0;
        CharacterManager.instance.direction = direction.normalized;
        isMoving = true;
    }

    public void ReturnOrigin()
    {
        joystick_FG.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 1);
        isMoving = false;
    }

    #endregion

    private void FixedUpdate()
    {
        // No force is applied while the knob is centered or after ReturnOrigin. The animator still
        // gets the last direction, so the character keeps facing it.
        if (!joystick_FG.GetComponent<RectTransform>().anchoredPosition.Equals(Vector2.zero) && isMoving)
        { // if joystick foreground is not in the middle
            character.GetComponent<Rigidbody2D>().AddForce(CharacterManager.instance.direction * CharacterManager.instance.movementSpeed);
        }

        anim.SetFloat("ViewX", CharacterManager.instance.direction.x);
        anim.SetFloat("ViewY", CharacterManager.instance.direction.y);
        anim.SetBool("isMoving", isMoving);
    }
}
