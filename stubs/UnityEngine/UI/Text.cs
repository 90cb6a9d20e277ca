// Stand-in for Unity's UnityEngine.UI.Text: a UI label; its text is what the host prints.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
