// Stand-in for DOTween's DG.Tweening.Tween, Tweener and TweenCallback: a value animation over
// scaled time with DOTween's default ease (OutQuad), advanced by DOTween.Step once a frame.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        /// <summary>Reads the start value: done at the tween's first step, as DOTween does.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target for linear progress 0..1 (1: exactly the end value).</summary>
        internal abstract void Apply(float progress);

        /// <summary>DOTween's default ease, OutQuad.</summary>
        internal static float Ease(float t) => 1f - (1f - t) * (1f - t);
    }

    public class Tweener : Tween
    {
        readonly System.Action startup;
        readonly System.Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, System.Action startup, System.Action<float> apply)
            : base(target, duration)
        {
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { if (startup != null) startup(); }

        internal override void Apply(float progress) { apply(progress); }
    }
}
