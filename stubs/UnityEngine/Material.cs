// Stand-in for UnityEngine.Material (a material asset): a named Object with no content; the scripts only pass it
// around. The host creates one with new Material() and may set its name.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
    }
}
