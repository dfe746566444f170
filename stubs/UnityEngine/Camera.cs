// Stand-in for UnityEngine.Camera: nothing is rendered; the scripts only need the type (its
// transform is what moves, e.g. DOShakePosition shakes it).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
