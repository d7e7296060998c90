// Stand-in for the DOTween tweening library's shortcut methods on engine types (Transform,
// Graphic, Image, Material, Component), written from the calls in src/.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float> AddF = (a, b) => a + b;
        static readonly Func<float, float, float> SubF = (a, b) => a - b;
        static readonly Func<float, float, float> ScaleF = (a, k) => a * k;
        static readonly Func<Vector3, Vector3, Vector3> AddV = (a, b) => a + b;
        static readonly Func<Vector3, Vector3, Vector3> SubV = (a, b) => a - b;
        static readonly Func<Vector3, float, Vector3> ScaleV = (a, k) => a * k;
        static readonly Func<Color, Color, Color> AddC = (a, b) => a + b;
        static readonly Func<Color, Color, Color> SubC = (a, b) => a - b;
        static readonly Func<Color, float, Color> ScaleC = (a, k) => a * k;

        internal static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return new ValueTweener<float>(target, get, set, end, duration, AddF, SubF, ScaleF);
        }
        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new ValueTweener<Vector3>(target, get, set, end, duration, AddV, SubV, ScaleV);
        }
        internal static Tweener To(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return new ValueTweener<Color>(target, get, set, end, duration, AddC, SubC, ScaleC);
        }

        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
        static Color WithAlpha(Color c, float a) { return new Color(c.r, c.g, c.b, a); }

        // ---- Transform ----

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position.x, v => { Vector3 p = target.position; target.position = new Vector3(Snap(v, snapping), p.y, p.z); }, endValue, duration);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position.y, v => { Vector3 p = target.position; target.position = new Vector3(p.x, Snap(v, snapping), p.z); }, endValue, duration);
        }
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position.z, v => { Vector3 p = target.position; target.position = new Vector3(p.x, p.y, Snap(v, snapping)); }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; target.localPosition = new Vector3(Snap(v, snapping), p.y, p.z); }, endValue, duration);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; target.localPosition = new Vector3(p.x, Snap(v, snapping), p.z); }, endValue, duration);
        }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.z, v => { Vector3 p = target.localPosition; target.localPosition = new Vector3(p.x, p.y, Snap(v, snapping)); }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new RotateTweener(target, endValue, duration, mode, false);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new RotateTweener(target, endValue, duration, mode, true);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // This stub ignores the randomness argument, and ShakeTweener picks each offset
            // anywhere inside a box scaled by strength; the library uses randomness to limit how
            // far each shake's direction turns from the one before.
            return new ShakeTweener(target, duration, strength, vibrato, snapping, fadeOut);
        }

        public static PathTweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new PathTweener(target, path, duration, pathType, pathMode, resolution);
        }

        // ---- Graphic (Image, Text) ----

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration);
        }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color.a, v => target.color = WithAlpha(target.color, v), endValue, duration);
        }
        // Adds its change to the colour, so that it blends with other changes made meanwhile.
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color last = default(Color);
            return To(target, () => last = target.color, v => { target.color = target.color + (v - last); last = v; }, endValue, duration);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        // ---- Material ----

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration);
        }
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return To(target, () => target.color.a, v => target.color = WithAlpha(target.color, v), endValue, duration);
        }

        // ---- by target ----

        public static int DOKill(this Component target, bool complete = false) { return TweenManager.KillTarget(target, complete); }
        /// <summary>
        /// Here DOPause and DOKill match tweens only by target reference, while the library's
        /// shortcuts also match a tween whose id equals the component. DOPause also counts every
        /// tween it finds, even one already paused.
        /// </summary>
        public static int DOPause(this Component target) { return TweenManager.PauseTarget(target); }
    }
}
