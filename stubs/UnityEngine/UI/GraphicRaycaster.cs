// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: marks a Canvas as tappable (the host's taps name the object directly).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
