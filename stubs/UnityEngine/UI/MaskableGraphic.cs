// Stand-in for Unity's UnityEngine.UI.MaskableGraphic: a Graphic that masks can clip (nothing more here).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
