// Stand-in for UnityEngine.Sprite (a sprite asset): a named Object with no content; the scripts only pass it
// around. The host creates one with new Sprite() and may set its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
    }
}
