// Stand-in for DOTween 1.1's shortcut extensions (ShortcutExtensions on Transform/Component, ShortcutExtensions43 on
// SpriteRenderer, ShortcutExtensions46 on uGUI): each tween's target is the component it extends.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T> Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return new TweenerCore<T>(target, get, set, end, duration, lerp);
        }

        internal static Vector3 V(Vector3 a, Vector3 b, float p)
        {
            return a + (b - a) * p;
        }

        internal static float F(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        // one axis (0 = x, 1 = y) of a vector; the other axes keep their current values
        static Tweener Axis(Transform target, DOGetter<Vector3> get, DOSetter<Vector3> set, int axis, float end, float duration)
        {
            return Make(target, () => axis == 0 ? get().x : get().y, v =>
            {
                Vector3 c = get();
                set(axis == 0 ? new Vector3(v, c.y, c.z) : new Vector3(c.x, v, c.z));
            }, end, duration, F);
        }

        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts that take it; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, V);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, V);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, V);
        }

        // Euler angles: LocalAxisAdd adds endValue to the current angles, the other modes go to endValue without wrapping
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, V), endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, V), endValue, mode);
        }

        static Tweener Rotate(TweenerCore<Vector3> t, Vector3 endValue, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd) t.fixEnd = s => s + endValue;
            return t;
        }

        // shakes around the start value, fading out, and ends on it (elasticity scales the swing back)
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        static Tweener Punch(Transform target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int swings = Math.Max(1, (int)(vibrato * duration));
            return Make(target, get, set, Vector3.zero, duration, (a, b, p) =>
            {
                float s = MathF.Sin(MathF.PI * swings * p);
                return a + punch * ((s < 0 ? s * elasticity : s) * (1f - p));
            });
        }

        // a Sequence (target: the transform) moving straight to endValue with numJumps arcs of jumpPower height
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Sequence s = DOTween.Sequence();
            s.target = target;
            s.Append(Make(target, () => target.position, v => target.position = v, endValue, duration, (a, b, p) =>
                V(a, b, p) + new Vector3(0, jumpPower * MathF.Abs(MathF.Sin(MathF.PI * numJumps * p)), 0)).SetEase(Ease.Linear));
            return s;
        }

        // through the waypoints from the current position, one equal time slice per segment
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Make(target, () => target.position, v => target.position = v, path[path.Length - 1], duration, (a, b, p) =>
            {
                int n = path.Length;
                float f = p * n;
                int i = Math.Min((int)f, n - 1);
                float u = f - i;
                Vector3 p0 = i == 0 ? a : path[i - 1], p1 = path[i];
                if (pathType == PathType.Linear) return V(p0, p1, u);
                Vector3 pm = i <= 1 ? a : path[i - 2], p2 = path[Math.Min(i + 1, n - 1)];
                float u2 = u * u, u3 = u2 * u;
                return pm * (-0.5f * u3 + u2 - 0.5f * u) + p0 * (1.5f * u3 - 2.5f * u2 + 1f)
                    + p1 * (-1.5f * u3 + 2f * u2 + 0.5f * u) + p2 * (0.5f * u3 - 0.5f * u2);
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.ForTarget(target, t => t.Complete());
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions46.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }

    public static class ShortcutExtensions46
    {
        internal static Tweener Fade(Component target, DOGetter<Color> get, DOSetter<Color> set, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => get().a, a =>
            {
                Color c = get();
                set(new Color(c.r, c.g, c.b, a));
            }, endValue, duration, ShortcutExtensions.F);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, ShortcutExtensions.F);
        }

        // endValue typed over the start text, one more character at a time
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return ShortcutExtensions.Make(target, () => target.text ?? "", v => target.text = v, endValue, duration, (a, b, p) =>
            {
                int n = (int)Math.Round(b.Length * Math.Clamp(p, 0f, 1f));
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
        }
    }
}
