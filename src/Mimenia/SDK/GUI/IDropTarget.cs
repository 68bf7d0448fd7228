using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Something that a dragged item can be dropped on; the trigger is fired on the Animator on drop.
    /// </summary>
    public interface IDropTarget
    {
        GameObject GetTarget();
        Animator GetAnimator();
        string GetAnimatorDropTriggerName();
    }
}
