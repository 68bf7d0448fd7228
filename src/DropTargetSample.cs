/*
 * Drop target sample: the GameObject itself is the target, and both the animator and the trigger
 * name are null.
 */
using UnityEngine;

using Mimenia.SDK.GUI;

public class DropTargetSample : MonoBehaviour, IDropTarget
{
    public GameObject GetTarget()
    {
        return this.gameObject;
    }

    public Animator GetAnimator()
    {
        return null;
    }

    public string GetAnimatorDropTriggerName()
    {
        return null;
    }
}
