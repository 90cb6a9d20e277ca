// Stand-in for Unity's UnityEngine.Screen: a fixed phone-sized portrait screen.
namespace UnityEngine
{
    public class Screen
    {
        /// <summary>
        /// These never change, unlike Unity, where they follow the device and its orientation.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
    }
}
