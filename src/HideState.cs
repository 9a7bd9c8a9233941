/*
 * Turns off the enemy's navigation agent for hideDuration seconds; owners leave this state once
 * HideTimer drops below zero.
 */
using UnityEngine;

public class HideState : BaseState
{

    public float hideDuration;
    float hideTimer;
    public string reactSFXName;

    public float HideTimer
    {
        get { return hideTimer; }
    }

    public override void Enter(GameObject go)
    {
        hideTimer = hideDuration;

        Vector3 pos = transform.position;
        pos.z = -9.647237f;
        AudioManager.Instance.PlaySFX3D(reactSFXName, pos, 0f, 15f);

        go.GetComponent<Animator>().SetInteger("State", 3);
        navMesh = go.GetComponent<NavMeshAgent2D>();
        navMesh.enabled = false;
    }

    public override void Exit(GameObject go)
    {
        navMesh.enabled = true;
        // Uses navMesh cached in Enter, and warps the re-enabled agent to the object's current
        // position before it moves again.
        navMesh.Warp(go.transform.position);
    }

    NavMeshAgent2D navMesh;
    public override void UpdateState(GameObject go)
    {
        hideTimer -= Time.deltaTime;
    }
}
