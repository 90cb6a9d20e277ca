// Stand-in for Unity's UnityEngine.MeshFilter: holds the mesh of an object.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }
}
