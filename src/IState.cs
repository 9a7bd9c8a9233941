/*
 * Contract for a state that enters, updates and exits on a GameObject.
 */
using UnityEngine;

public interface IState
{
    void Enter(GameObject go);
    void Exit(GameObject go);
    void UpdateState(GameObject go);
}
