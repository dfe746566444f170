// Stand-in for UnityEngine.SkinnedMeshRenderer: a Renderer (material only), nothing is drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
