// Stand-in for Unity's UnityEngine.AndroidJavaClass: a Java class on the device; its static calls are recorded (see AndroidJavaObject).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
