/*
 * Sets its public timer from the enemy's cowerDuration, plays a reaction sound and backs the enemy
 * away each frame until the owner sees the timer drop below zero.
 */
using UnityEngine;

public class CowerState : BaseState
{
    public float cowerTimer;
    public string reactSFXName;

    public override void Enter(GameObject go)
    {
        cowerTimer = go.GetComponent<Enemy>().cowerDuration;
        go.GetComponent<Animator>().SetInteger("State", 2);
        // The sound is placed at this object's position with z replaced by a fixed value.
        Vector3 pos = transform.position;
        pos.z = -9.647237f;
        AudioManager.Instance.PlaySFX3D(reactSFXName, pos, .0f, 15f);
    }

    public override void Exit(GameObject go)
    {
        go.GetComponent<Enemy>().agent2D.destination = go.transform.position;
    }

    public override void UpdateState(GameObject go)
    {
        cowerTimer -= Time.deltaTime;
        go.GetComponent<Enemy>().MoveBack();

    }
}
