// Stand-in for Unity's UnityEngine.UI.HorizontalOrVerticalLayoutGroup: a row/column layout's spacing (plain state).
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }
}
