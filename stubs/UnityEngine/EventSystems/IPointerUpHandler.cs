// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler: receives the finger that went down on the object goes up (see Engine.PointerDown/PointerUp).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
