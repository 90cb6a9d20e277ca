// Stand-in for Unity's UnityEngine.PropertyAttribute: base of the inspector drawing attributes (game attributes derive from it).
namespace UnityEngine
{
    /// <summary>
    /// Any target and repeated use are allowed here, while Unity allows one use, on fields only.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public abstract class PropertyAttribute : System.Attribute
    {
    }
}
