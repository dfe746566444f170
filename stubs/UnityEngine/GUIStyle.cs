// Stand-in for UnityEngine.GUIStyle and GUIStyleState: the look of an immediate-mode GUI label,
// kept only so the host can read it.
namespace UnityEngine
{
    public class GUIStyle
    {
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }
}
