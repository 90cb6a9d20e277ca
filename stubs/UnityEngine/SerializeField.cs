// Stand-in for Unity's UnityEngine.SerializeField attribute: a non-public field that Instantiate and JsonUtility serialize.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class SerializeField : System.Attribute
    {
    }
}
