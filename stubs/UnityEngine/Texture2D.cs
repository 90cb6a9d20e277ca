// Stand-in for Unity's UnityEngine.Texture2D: a texture that keeps its pixels (the maze reads tile colours from one).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        [SerializeField] Color32[] m_Pixels = new Color32[0];

        Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != m_Pixels.Length) throw new System.ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            m_Pixels = (Color32[])colors.Clone();
        }

        /// <summary>
        /// Does nothing, while Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }
}
