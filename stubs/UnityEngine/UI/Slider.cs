// Stand-in for Unity's UnityEngine.UI.Slider: a value between 0 and 1 (plain state).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        /// <summary>
        /// Always clamped to 0..1, while Unity clamps to minValue..maxValue.
        /// </summary>
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
