// Stand-in for UnityEngine.Animator: no animation is played; the component only keeps the
// parameters the scripts set (bools and floats), so the host and tests can read them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters are run-time state, not serialized: a copy made by Instantiate starts empty,
        // like a freshly instantiated Animator starts from its controller's defaults.
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
