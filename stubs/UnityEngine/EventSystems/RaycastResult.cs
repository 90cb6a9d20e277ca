// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult: one object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        /// <summary>
        /// Only the object is kept. Unity's RaycastResult also has distance and screen position.
        /// </summary>
        public GameObject gameObject { get; set; }
    }
}
