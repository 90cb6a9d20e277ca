// Stand-in for Unity's UnityEngine.AnimatorStateInfo: the Animator's current state (name hash, length, normalized time).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float length, float normalizedTime)
        {
            shortNameHash = hash;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }
        public float length { get; }
        public float normalizedTime { get; }
    }
}
