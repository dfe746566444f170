// Stand-in for UnityEngine.Input: no device is read. The host sets key and axis state between
// frames (SetKey, SetAxis); the scripts read it. GetKeyDown is true only during the frame in which
// the key went down.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(KeyName(key));

        public static bool GetKeyDown(string name)
        {
            int frame;
            return downFrame.TryGetValue(Normalize(name), out frame) && frame == Time.frameCount;
        }

        /// <summary>The value last given to SetAxis for that axis (0 if never set).</summary>
        public static float GetAxisRaw(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        // ---- host side ----

        /// <summary>Host: sets an axis ("Horizontal", "Vertical", ...) until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Host: presses (true) or releases (false) a key.</summary>
        public static void SetKey(KeyCode key, bool down) => SetKey(KeyName(key), down);

        /// <summary>
        /// Host: presses or releases a key by Unity's name ("q", "escape"...).
        /// Called between frames, a press counts as "down" in the frame the next Engine.Step runs
        /// (Time.frameCount + 1); pressing a key already held is not a new press.
        /// </summary>
        public static void SetKey(string name, bool down)
        {
            name = Normalize(name);
            if (down)
            {
                if (held.Add(name)) downFrame[name] = Time.frameCount + 1;
            }
            else
            {
                held.Remove(name);
            }
        }

        internal static void Reset()
        {
            held.Clear();
            downFrame.Clear();
            axes.Clear();
        }

        static string Normalize(string name) => name == null ? "" : name.Trim().ToLowerInvariant();

        /// <summary>Unity's key name for a KeyCode (KeyCode.Escape is "escape").</summary>
        internal static string KeyName(KeyCode key) => key.ToString().ToLowerInvariant();
    }
}
