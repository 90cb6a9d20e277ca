// Stand-in for Unity's UnityEngine.Renderer: drawing state (material, sorting order, enabled); nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] int m_SortingOrder;
        Material m_instance;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; m_instance = null; } }

        // Like Unity: the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_instance == null && m_SharedMaterial != null) m_SharedMaterial = m_instance = new Material(m_SharedMaterial);
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = m_instance = value; }
        }
    }
}
