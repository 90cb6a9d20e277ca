// Stand-in for Unity's UnityEngine.UI.ScrollRect: a scroll view's settings and position (plain state, no scrolling maths).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] float m_VerticalNormalizedPosition = 1f;

        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public float verticalNormalizedPosition { get => m_VerticalNormalizedPosition; set => m_VerticalNormalizedPosition = value; }
    }
}
