// Stand-in for UnityEngine.UI.Graphic: a UI element with a colour; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The element's RectTransform (UI objects always have one).</summary>
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
