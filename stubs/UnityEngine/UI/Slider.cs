// Stand-in for UnityEngine.UI.Slider: a bar whose value stays within minValue..maxValue (re-clamped
// when the bounds change); nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value = 0f;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; m_Value = Clamp(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; m_Value = Clamp(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Clamp(value); }
        }

        float Clamp(float v) => Mathf.Clamp(v, m_MinValue, m_MaxValue);
    }
}
