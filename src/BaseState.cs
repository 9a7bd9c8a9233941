/*
 * Abstract base for enemy states, driven through Enter, UpdateState and Exit with the owning
 * GameObject.
 */
using UnityEngine;

public abstract class BaseState : MonoBehaviour, IState
{
    public abstract void Enter(GameObject go);
    public abstract void UpdateState(GameObject go);
    public abstract void Exit (GameObject go);
}
