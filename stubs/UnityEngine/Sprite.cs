// Stand-in for Unity's UnityEngine.Sprite: a named image region of a texture (placeholders have a name and a size, no pixels).
namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;
        [SerializeField] float m_PixelsPerUnit = 100f;

        Sprite() { }

        // pivot is relative to the rect (0..1), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot };

        // A blank named sprite of 100x100 pixels (one world unit), so sizes read from it are not zero.
        internal static Sprite Placeholder(string name) => new Sprite { name = name, m_Rect = new Rect(0f, 0f, 100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f) };

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;

        // In world units (100 pixels per unit), around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                return new Bounds(new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f), size);
            }
        }
    }
}
