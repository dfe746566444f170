// Stand-in for UnityEngine.AudioSource: no sound is made; Play and Stop only switch the
// isPlaying state. A source that is disabled (or on an inactive object) neither starts nor plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Run-time state (not serialized): a copy made by Instantiate is not playing.
        private bool playing;

        /// <summary>True after Play() until Stop(), while the source is active and enabled.</summary>
        public bool isPlaying
        {
            get { return playing && isActiveAndEnabled; }
        }

        public void Play()
        {
            // Unity refuses to play a disabled source (it logs a warning).
            if (!isActiveAndEnabled) return;
            playing = true;
        }

        public void Stop() { playing = false; }

        // Called by the engine, as Unity does: disabling a source stops it.
        private void OnDisable() { playing = false; }
    }
}
