// Stand-in for Unity's UnityEngine.TouchPhase: the phase of a finger touch.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }
}
