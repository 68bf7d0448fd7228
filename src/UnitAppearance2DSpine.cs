/*
 * Left-right facing appearance driven by a Spine SkeletonAnimation, setting animations by name.
 * Awake always looks the skeleton up again: first on this object, then on the first child with
 * one, inactive children included. Move plays the walk animation, stop plays a random idle name,
 * and pause plays the pause name if set.
 */
using UnityEngine;

public class UnitAppearance2DSpine : UnitAppearance2D
{
    [HideInInspector]
    public SkeletonAnimation Skeleton;

    protected override void Awake()
    {
        Skeleton = GetComponent<SkeletonAnimation>();
        if (!Skeleton)
        {            
            Skeleton = GetComponentInChildren<SkeletonAnimation>(true);
        }        
        trans = transform;
        if (!ScalingNode)
        {
            ScalingNode = trans;
        }

        Right = Camera.main.transform.right;
    }

    /// <summary>
    /// Spine animations are chosen by name, so hash-based requests only log a warning.
    /// </summary>
    public override void TriggerState(int activeStateID)
    {
        Debug.LogWarning("Can't play animation by hash while using Spine. Object: " + name);
    }
    public override void TriggerState(string _animName)
    {
        if (Skeleton)
        {
            Skeleton.AnimationName = _animName;
        }
    }

    public override void OnMove(Vector3 position, float speed = 1)
    {
        TurnToward(position);
        // The walk animation name is fixed here rather than taken from a field.
        Skeleton.AnimationName = "walk";
    }

    public override void OnStop()
    {
        // With an empty idle list the current animation, usually the walk, keeps playing after the
        // stop.
        if (IdleAnimationStates.Count > 0)
        {
            Skeleton.AnimationName = IdleAnimationStates.GetRandom().Value;
        }        
    }

    public override void OnPause()
    {
        // An empty pause name leaves the current animation running.
        if (!string.IsNullOrEmpty(OnPauseAnimation.Value))
        {
            Skeleton.AnimationName = OnPauseAnimation.Value;
        }
    } 
}
