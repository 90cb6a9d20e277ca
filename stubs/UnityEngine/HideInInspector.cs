// Stand-in for Unity's UnityEngine.HideInInspector attribute: editor metadata, no effect in the player.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
