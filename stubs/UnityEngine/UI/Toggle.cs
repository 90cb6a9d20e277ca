// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off control; a click flips isOn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn = true;

        public bool isOn { get => m_IsOn; set => m_IsOn = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }
}
