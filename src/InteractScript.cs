/*
 * Pauses the game state, then forwards the interaction to the InteractableObject on the same
 * object, found at Start.
 */
using UnityEngine;

public class InteractScript : MonoBehaviour
{
    InteractableObject target;

    void Start()
    {
        target = this.GetComponent<InteractableObject>();
    }

    public void Interact()
    {
        GameManager.Instance.State = GameManager.GameState.PAUSE;
        target.Interact();
    }
}
