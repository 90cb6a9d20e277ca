// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: one pointer (finger) event.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, this event carries no position, button or pressed object.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
