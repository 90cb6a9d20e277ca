// Stand-in for Unity's UnityEngine.RangeAttribute: an inspector slider range, no effect in the player.
namespace UnityEngine
{
    /// <summary>
    /// Any target and repeated use are allowed here, while Unity allows one use, on fields only.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
