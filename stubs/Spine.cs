// Stand-in for Spine's SkeletonAnimation, a renderer that is not rebuilt: it only holds the clip it plays.
public class SkeletonAnimation : UnityEngine.MonoBehaviour
{
    public string AnimationName;
}
