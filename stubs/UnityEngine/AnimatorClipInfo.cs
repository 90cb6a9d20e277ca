// Stand-in for Unity's UnityEngine.AnimatorClipInfo: the clip an Animator state is playing.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; }
    }
}
