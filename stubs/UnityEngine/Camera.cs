// Stand-in for Unity's UnityEngine.Camera: view settings as plain state; Camera.main is the first active camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] float m_OrthographicSize = 5f;

        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Lifecycle.s_behaviours)
                    if (b is Camera c && c.m_live && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
