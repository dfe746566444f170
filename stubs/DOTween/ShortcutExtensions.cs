// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (and the UI module's shortcuts for Text and
// Image): the DO... tweens the scripts start. Each returns a Tweener run by DOTween.Step; the
// start value is read at the tween's first step. Moves and fades use DOTween's default ease
// (OutQuad); snapping rounds to whole units; punch and shake end exactly where they began.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) => snapping ? Mathf.Round(v) : v;

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        /// <summary>Moves the transform's world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration,
                () => start = target.position,
                p =>
                {
                    if (p >= 1f) { target.position = Snap(endValue, snapping); return; }
                    float e = Tween.Ease(p);
                    target.position = Snap(new Vector3(Lerp(start.x, endValue.x, e), Lerp(start.y, endValue.y, e), Lerp(start.z, endValue.z, e)), snapping);
                }));
        }

        /// <summary>Moves the transform's world Y to endValue; X and Z are left as they are.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return DOTween.Add(new Tweener(target, duration,
                () => start = target.position.y,
                p =>
                {
                    Vector3 pos = target.position;
                    pos.y = Snap(p >= 1f ? endValue : Lerp(start, endValue, Tween.Ease(p)), snapping);
                    target.position = pos;
                }));
        }

        /// <summary>
        /// Punches the world position toward start + punch and back, swinging vibrato half-times with
        /// a linearly fading size; swings back past the start are scaled by elasticity (0..1). Ends
        /// exactly at the start position.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            float elastic = Mathf.Clamp(elasticity, 0f, 1f);
            int swings = vibrato < 1 ? 1 : vibrato;
            return DOTween.Add(new Tweener(target, duration,
                () => start = target.position,
                p =>
                {
                    if (p >= 1f) { target.position = start; return; }
                    float s = (float)System.Math.Sin(p * swings * System.Math.PI);
                    if (s < 0f) s *= elastic;
                    target.position = start + punch * (s * (1f - p));
                }));
        }

        /// <summary>
        /// Shakes the camera's position around where it was at the shake's start: vibrato random
        /// offsets a second, each up to strength and fading to nothing, straight lines between them.
        /// Ends exactly at the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10)
        {
            Transform tr = target.transform;
            Vector3 start = Vector3.zero;
            int segments = System.Math.Max(1, (int)System.Math.Round(vibrato * duration));
            var points = new Vector3[segments + 1];   // points[0] and points[segments] are zero
            for (int i = 1; i < segments; i++)
            {
                var r = DOTween.shakeRandom;
                Vector3 dir = new Vector3((float)(r.NextDouble() * 2 - 1), (float)(r.NextDouble() * 2 - 1), (float)(r.NextDouble() * 2 - 1));
                if (dir.magnitude < 1e-3f) dir = Vector3.up;
                points[i] = dir.normalized * (strength * (1f - (float)i / segments));
            }
            return DOTween.Add(new Tweener(target, duration,
                () => start = tr.position,
                p =>
                {
                    if (p >= 1f) { tr.position = start; return; }
                    float f = p * segments;
                    int i = (int)f;
                    float k = f - i;
                    tr.position = start + points[i] + (points[i + 1] - points[i]) * k;
                }));
        }

        /// <summary>Fades the text's alpha to endValue (its RGB is left as it is).</summary>
        public static Tweener DOFade(this Text target, float endValue, float duration) => Fade(target, endValue, duration);

        /// <summary>Fades the image's alpha to endValue (its RGB is left as it is).</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

        /// <summary>Changes the image's colour (all four channels) to endValue.</summary>
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = Color.white;
            return DOTween.Add(new Tweener(target, duration,
                () => start = target.color,
                p =>
                {
                    if (p >= 1f) { target.color = endValue; return; }
                    float e = Tween.Ease(p);
                    target.color = new Color(Lerp(start.r, endValue.r, e), Lerp(start.g, endValue.g, e), Lerp(start.b, endValue.b, e), Lerp(start.a, endValue.a, e));
                }));
        }

        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Add(new Tweener(target, duration,
                () => start = target.color.a,
                p =>
                {
                    Color c = target.color;
                    c.a = p >= 1f ? endValue : Lerp(start, endValue, Tween.Ease(p));
                    target.color = c;
                }));
        }
    }
}
