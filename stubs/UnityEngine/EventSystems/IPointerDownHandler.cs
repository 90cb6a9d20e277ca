// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler: receives a finger goes down on the object (see Engine.PointerDown/PointerUp).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
