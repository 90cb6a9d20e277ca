// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData: the event data base, tied to its EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        internal EventSystem eventSystem { get; }
    }
}
