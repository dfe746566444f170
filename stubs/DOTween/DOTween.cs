// Stand-in for DOTween's DG.Tweening.DOTween: the tween manager. The engine advances every running
// tween once a frame by the frame's scaled time (DOTween's default update).
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static System.Random shakeRandom = new System.Random(1);

        internal static T Add<T>(T t) where T : Tween
        {
            running.Add(t);
            return t;
        }

        /// <summary>
        /// Engine: advances the tweens by one frame's scaled time. A tween reads its start value at
        /// its first step, ends exactly on its end value and then calls OnComplete once. A tween whose
        /// target was destroyed is dropped without a call. Tweens created during this step (e.g. in
        /// an OnComplete) start at the next one.
        /// </summary>
        internal static void Step(float scaledDeltaTime)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo failure = null;
            foreach (var t in running.ToArray())
            {
                try { Advance(t, scaledDeltaTime); }
                catch (System.Exception e)
                {
                    // One failing tween or callback does not hold up the others; the first error
                    // is rethrown once all are stepped.
                    running.Remove(t);
                    if (failure == null) failure = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
                }
            }
            if (failure != null) failure.Throw();
        }

        static void Advance(Tween t, float scaledDeltaTime)
        {
            if (t.target == null)
            {
                running.Remove(t);
                return;
            }
            if (!t.started)
            {
                t.started = true;
                t.Startup();
            }
            t.elapsed += scaledDeltaTime;
            if (t.elapsed >= t.duration)
            {
                running.Remove(t);
                t.Apply(1f);
                if (t.onComplete != null) t.onComplete();
            }
            else
            {
                t.Apply(t.elapsed / t.duration);
            }
        }

        internal static void Reset()
        {
            running.Clear();
            shakeRandom = new System.Random(1);
        }
    }
}
