// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on transforms and renderers, and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly Func<float, float, float, float> LerpFloat = (a, b, t) => a + (b - a) * t;
        private static readonly Func<float, float, float> AddFloat = (a, b) => a + b;
        private static readonly Func<Vector3, Vector3, float, Vector3> LerpVector = (a, b, t) => a + (b - a) * t;
        private static readonly Func<Vector3, Vector3, Vector3> AddVector = (a, b) => a + b;
        private static readonly Func<Quaternion, Quaternion, Quaternion> AddQuaternion = (a, b) => a * b;
        private static readonly Func<Color, Color, Color> AddColor = (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

        private static Tweener To<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> offset)
        {
            return DOTween.Add(new ValueTweener<T>(getter, setter, end, lerp, offset), target, duration);
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        /// <summary>
        /// DOMove and DOLocalMoveY take no snapping argument here, while DOTween's versions accept
        /// an optional one that rounds values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration, LerpVector, AddVector);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position.y, v =>
            {
                Vector3 p = target.position;
                p.y = Snap(v, snapping);
                target.position = p;
            }, endValue, duration, LerpFloat, AddFloat);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration, LerpFloat, AddFloat);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpVector, AddVector);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration, LerpFloat, AddFloat);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return To(target, () => target.rotation, v => target.rotation = v, endValue, duration, SlerpUnclamped, AddQuaternion);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return To(target, () => target.localRotation, v => target.localRotation = v, endValue, duration, SlerpUnclamped, AddQuaternion);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Func<Vector3, Vector3, Vector3> displace = (start, offset) =>
            {
                Vector3 p = start + offset;
                return snapping ? new Vector3(Snap(p.x, true), Snap(p.y, true), Snap(p.z, true)) : p;
            };
            var shake = new ShakeTweener<Vector3>(() => target.position, v => target.position = v, displace,
                strength, vibrato, randomness, fadeOut, true);
            return DOTween.Add(shake, target, duration);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            var shake = new ShakeTweener<Quaternion>(() => target.localRotation, v => target.localRotation = v,
                (start, offset) => start * Quaternion.Euler(offset.x, offset.y, offset.z),
                strength, vibrato, randomness, fadeOut, false);
            return DOTween.Add(shake, target, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration, LerpColor, AddColor);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Spherical interpolation that keeps going past t = 1 (overshooting eases) along the shorter arc.
        private static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            double sign = 1.0;
            if (dot < 0.0)
            {
                dot = -dot;
                sign = -1.0;
            }
            double wa;
            double wb;
            if (dot > 0.9995)
            {
                wa = 1.0 - t;
                wb = t * sign;
            }
            else
            {
                double angle = Math.Acos(dot);
                double sin = Math.Sin(angle);
                wa = Math.Sin((1.0 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin * sign;
            }
            double x = wa * a.x + wb * b.x;
            double y = wa * a.y + wb * b.y;
            double z = wa * a.z + wb * b.z;
            double w = wa * a.w + wb * b.w;
            double length = Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion((float)(x / length), (float)(y / length), (float)(z / length), (float)(w / length));
        }
    }
}
