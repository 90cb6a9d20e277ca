// Stand-in for Unity's UnityEngine.MeshRenderer: the renderer of a mesh (plain Renderer state).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
