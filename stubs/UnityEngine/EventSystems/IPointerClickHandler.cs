// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler: receives down and up on the same object (see Engine.PointerDown/PointerUp).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
