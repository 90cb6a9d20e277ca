// Stand-in for Unity's UnityEngine.Touch: one finger on the screen (the stand-in derives it from the host's mouse state).
namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's tapCount, deltaTime, pressure and radius.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
