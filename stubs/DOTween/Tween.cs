// Stand-in for DOTween (DG.Tweening): tween objects, their chainable settings and the value and shake tweeners.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal bool started;
        internal bool alive = true;
        internal TweenCallback onComplete;

        // Captures the start value; called on the first update.
        internal abstract void Begin();

        // Applies the value at a fraction (0..1) of the duration, easing included.
        internal abstract void Evaluate(float fraction);

        // Sets the exact end value.
        internal abstract void Finish();
    }

    /// <summary>
    /// Declares nothing of its own in this stub, unlike DOTween's Tweener, which adds
    /// ChangeStartValue, ChangeEndValue and ChangeValues for changing a tween's values after
    /// creation.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Only the plain Ease form exists on this class; DOTween's SetEase also has overloads
        /// taking an overshoot, an amplitude and period, an AnimationCurve or a custom ease
        /// function.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // Tweens one value from its start (read on the first update) to an end value.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> offset;
        private T start;
        private T end;

        public ValueTweener(Func<T> getter, Action<T> setter, T end, Func<T, T, float, T> lerp, Func<T, T, T> offset)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.lerp = lerp;
            this.offset = offset;
        }

        internal override void Begin()
        {
            start = getter();
            if (relative)
            {
                end = offset(start, end);
            }
        }

        internal override void Evaluate(float fraction)
        {
            setter(lerp(start, end, EaseCurves.Evaluate(ease, fraction)));
        }

        internal override void Finish()
        {
            setter(end);
        }
    }

    // Moves a value through random offsets around its start and back to the start.
    internal sealed class ShakeTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, Vector3, T> displace;
        private readonly float strength;
        private readonly int vibrato;
        private readonly float randomness;
        private readonly bool fadeOut;
        private readonly bool flat;
        private T start;
        private Vector3[] points;

        public ShakeTweener(Func<T> getter, Action<T> setter, Func<T, Vector3, T> displace,
            float strength, int vibrato, float randomness, bool fadeOut, bool flat)
        {
            this.getter = getter;
            this.setter = setter;
            this.displace = displace;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            this.flat = flat;
        }

        internal override void Begin()
        {
            start = getter();
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            points = new Vector3[count + 1];
            points[0] = Vector3.zero;
            Vector3 direction = RandomDirection();
            for (int i = 1; i < count; i++)
            {
                float size = fadeOut ? strength * (count - i) / count : strength;
                points[i] = direction * size;
                direction = Turn(-direction);
            }
            points[count] = Vector3.zero;
        }

        internal override void Evaluate(float fraction)
        {
            int segments = points.Length - 1;
            float position = fraction * segments;
            int index = Math.Min(segments - 1, (int)position);
            float local = EaseCurves.Evaluate(ease, position - index);
            Vector3 a = points[index];
            Vector3 b = points[index + 1];
            setter(displace(start, a + (b - a) * local));
        }

        internal override void Finish()
        {
            setter(start);
        }

        private Vector3 RandomDirection()
        {
            if (flat)
            {
                float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
            }
            Vector3 v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            return v.magnitude < 0.001f ? Vector3.right : v.normalized;
        }

        // Swings the reversed direction by up to half the randomness angle.
        private Vector3 Turn(Vector3 direction)
        {
            float half = randomness * 0.5f;
            if (flat)
            {
                float angle = UnityEngine.Random.Range(-half, half) * Mathf.Deg2Rad;
                float c = Mathf.Cos(angle);
                float s = Mathf.Sin(angle);
                return new Vector3(direction.x * c - direction.y * s, direction.x * s + direction.y * c, 0f);
            }
            Quaternion swing = Quaternion.Euler(UnityEngine.Random.Range(-half, half), UnityEngine.Random.Range(-half, half), UnityEngine.Random.Range(-half, half));
            return swing * direction;
        }
    }
}
