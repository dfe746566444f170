// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn; each label of the current
// frame's OnGUI pass is kept in GUI.Labels for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Host: the labels drawn in the last OnGUI pass, in drawing order.</summary>
        public static readonly List<(Rect rect, string text, GUIStyle style)> Labels =
            new List<(Rect rect, string text, GUIStyle style)>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels.Add((position, text, style));
        }

        /// <summary>Engine: called at the start of each frame's OnGUI pass; forgets the last frame's labels.</summary>
        internal static void BeginFrame() { Labels.Clear(); }
    }
}
