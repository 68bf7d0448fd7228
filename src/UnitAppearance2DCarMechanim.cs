/*
 * Car appearance that plays move and idle states by hash, choosing the forward or back variant
 * from IsDown. While moving, it slows the Animator for short steps.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnitAppearance2DCarMechanim : UnitAppearance2DCar 
{
    public override void TriggerState(int _animNameHash)
    {
        // Resets the playback speed that OnMove may have lowered, so other states play at normal
        // rate.
        Animator.speed = 1;
        base.TriggerState(_animNameHash);
    }

    public override void TriggerState(string _stateName)
    {
        Animator.speed = 1;
        base.TriggerState(_stateName);
    }

    public override void OnMove(Vector3 position, float speed = 1)
    {
        // Unlike the base class, this does not set IsMoving.
        if (!IsAnimatorReady) { return; }

        var toward = (position - trans.position);
        // Speed 0 or less uses 3. Distance 0.01 at speed 1 gives 60 × 0.01 / 1 = 0.6; distance 0.1
        // gives 6, capped to 1.
        Animator.speed = Mathf.Min(1, 60f * toward.magnitude / (speed > 0 ? speed : 3));

        TurnToward(position);
        Animator.Play(IsDown ? AnimFwdMove.Hash : AnimBackMove.Hash);
    }

    public override void OnStop()
    {
        if (!IsAnimatorReady) { return; }

        Animator.speed = 1;
        Animator.Play(IsDown ? AnimFwdIdle.Hash : AnimBackIdle.Hash);
    }
}
