/*
 * Car appearance driven by a Spine SkeletonAnimation instead of an Animator, selecting animations
 * by name. Awake repeats the base setup of trans and ScalingNode without calling it. It skips the
 * Animator lookup and captures both camera vectors used by TurnToward.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Billboard))]
public class UnitAppearance2DCarSpine : UnitAppearance2DCar
{
    public SkeletonAnimation Skeleton;

    /// <summary>
    /// Fills the field when the component is added or reset in the editor, so Awake only searches
    /// if it is still empty.
    /// </summary>
    private void Reset()
    {
        Skeleton = GetComponentInChildren<SkeletonAnimation>(true);
    }

    protected override void Awake()
    {
        if (Skeleton == null)
        {
            Skeleton = GetComponentInChildren<SkeletonAnimation>(true);
        }
        trans = transform;
        if (!ScalingNode)
        {
            ScalingNode = trans;
        }
        
        Right = Camera.main.transform.right;
        Up = Camera.main.transform.up;
    }

    public override void TriggerState(int activeStateID)
    {
        // Spine animations are chosen by name, so hash-based requests only log a warning.
        Debug.LogWarning("Can't play animation by hash while using Spine. Object: " + name);
    }
    public override void TriggerState(string _animName)
	{
		if (Skeleton != null)
        {
			Skeleton.AnimationName = _animName;
        }
	}

    public override void OnMove(Vector3 position, float speed = 1)
    {
        TurnToward(position);
        // IsDown is updated by TurnToward just before, so the forward or back variant matches the
        // new target.
        Skeleton.AnimationName = IsDown ? AnimFwdMove.Value : AnimBackMove.Value;
    }

    /// <summary>
    /// The idle variant follows the IsDown from the last TurnToward.
    /// </summary>
    public override void OnStop()
    {
        Skeleton.AnimationName = IsDown ? AnimFwdIdle.Value : AnimBackIdle.Value;
    }
}
