// Stand-in for Unity's UnityEngine.HeaderAttribute: an inspector heading, no effect in the player.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
