// Stand-in for DOTween's DG.Tweening.Plugins.Core.PathCore namespace: the scripts only import it,
// so one empty type is enough for the namespace to exist.
namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
    }
}
