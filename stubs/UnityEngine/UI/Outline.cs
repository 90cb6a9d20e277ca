// Stand-in for Unity's UnityEngine.UI.Outline: an outline effect (a Shadow all around).
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
