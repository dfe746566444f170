// Stand-in for UnityEngine.UI.Image: a UI picture; only its colour (Graphic) and fill amount are kept.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private float m_FillAmount = 1f;

        /// <summary>How much of a filled image shows, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
