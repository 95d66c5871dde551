// Stand-in for DOTween (DG.Tweening): the ease types the game uses and their curves.
namespace DG.Tweening
{
    /// <summary>
    /// Holds only seven ease types, numbered from Linear = 0. DOTween's enum starts with Unset
    /// before Linear and has many more values, so stored integer values don't match.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutCubic,
        InBack,
        OutBack,
        OutBounce
    }

    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutCubic:
                {
                    float u = 1f - t;
                    return 1f - u * u * u;
                }
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
                }
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return t;
            }
        }

        // Four parabolic arcs of shrinking height, touching 1 at their ends.
        private static float Bounce(float t)
        {
            const float k = 7.5625f;
            const float w = 2.75f;
            if (t < 1f / w)
            {
                return k * t * t;
            }
            if (t < 2f / w)
            {
                t -= 1.5f / w;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / w)
            {
                t -= 2.25f / w;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / w;
            return k * t * t + 0.984375f;
        }
    }
}
