// Stand-in for Unity's UnityEngine.DisallowMultipleComponent attribute: editor metadata, no effect in the player.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class DisallowMultipleComponent : System.Attribute
    {
    }
}
