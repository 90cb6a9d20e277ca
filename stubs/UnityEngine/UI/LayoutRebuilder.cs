// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder: layout rebuild requests (nothing is laid out, so they do nothing).
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
