// Stand-in for DOTween (DG.Tweening): the tween list, advanced once per frame by the engine.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween, UnityEngine.Object target, float duration) where T : Tween
        {
            tween.target = target;
            tween.duration = duration;
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// unscaledDeltaTime is ignored here, and every live tween advances by deltaTime; DOTween's
        /// ManualUpdate only updates tweens set to the manual update type.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive)
                {
                    continue;
                }
                if (t.target == null)
                {
                    Remove(t);
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                t.elapsed += deltaTime;
                if (t.elapsed < t.duration)
                {
                    t.Evaluate(t.elapsed / t.duration);
                }
                else
                {
                    Complete(t);
                }
            }
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive || !ReferenceEquals(t.target, target))
                {
                    continue;
                }
                count++;
                if (complete && t.target != null)
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.Begin();
                    }
                    Complete(t);
                }
                else
                {
                    Remove(t);
                }
            }
            return count;
        }

        /// <summary>
        /// complete is ignored in this stub: every tween is removed without finishing or firing
        /// onComplete, whereas DOTween completes them first when it is true.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            int count = tweens.Count;
            foreach (Tween t in tweens.ToArray())
            {
                Remove(t);
            }
            return count;
        }

        private static void Complete(Tween t)
        {
            t.Finish();
            Remove(t);
            if (t.onComplete == null)
            {
                return;
            }
            try
            {
                t.onComplete();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        private static void Remove(Tween t)
        {
            t.alive = false;
            tweens.Remove(t);
        }
    }
}
