// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions: the chained settings the scripts
// use (OnComplete).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the callback run once when the tween ends (replacing any earlier one).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
