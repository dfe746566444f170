// Stand-in for UnityEngine.KeyCode: the keys the scripts name (Unity's numbering).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }
}
