// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup: a row layout (plain state).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
