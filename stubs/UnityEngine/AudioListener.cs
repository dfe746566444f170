// Stand-in for UnityEngine.AudioListener: only the global pause switch the scripts use.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        /// <summary>Pauses every sound at once (a plain flag here; nothing is heard anyway).</summary>
        public static bool pause { get; set; }
    }
}
