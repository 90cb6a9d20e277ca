// Stand-in for Unity's UnityEngine.Canvas: UI root settings (sorting, scale factor) as plain state.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;
        [SerializeField] float m_ScaleFactor = 1f;

        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }

        public static void ForceUpdateCanvases() { }
    }
}
