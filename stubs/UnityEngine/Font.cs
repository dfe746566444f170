// Stand-in for UnityEngine.Font (a font asset): a named Object with no content; the scripts only pass it
// around. The host creates one with new Font() and may set its name.
namespace UnityEngine
{
    public class Font : Object
    {
        public Font() { }
    }
}
