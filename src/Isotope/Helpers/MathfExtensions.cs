/*
 * Extension methods that ease a float from start toward end by a ratio t, and Vector2 and Vector3
 * versions that ease each component with the same t, so all components arrive together.
 */
using UnityEngine;

namespace Isotope.Helpers
{
    /// <summary>
    /// Quadratic easing from start to end. The ratio is clamped to 0..1, so a last frame that
    /// passes 1 or more lands exactly on end.
    /// </summary>
    public static class MathfExtensions
    {
        public static float EaseIn(this float start, float end, float t)
        {
            t = Mathf.Clamp01(t);
            // Squaring t makes the move slow at first: from 0 to 10 with t 0.5 gives 2.5.
            return start + (end - start) * t * t;
        }

        public static float EaseOut(this float start, float end, float t)
        {
            t = 1f - Mathf.Clamp01(t);
            // Mirrors EaseIn by squaring the time left: from 0 to 10 with t 0.5, t becomes 0.5 and
            // the result is 10 x 0.75 = 7.5.
            return start + (end - start) * (1f - t * t);
        }

        public static float EaseInOut(this float start, float end, float t)
        {
            t = Mathf.Clamp01(t);
            // Two quadratic halves meet at t 0.5, both giving 0.5 there; from 0 to 10, t 0.25
            // gives 1.25 and t 0.75 gives 8.75.
            var eased = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            return start + (end - start) * eased;
        }

        public static Vector2 EaseIn(this Vector2 start, Vector2 end, float t)
        {
            return new Vector2(start.x.EaseIn(end.x, t), start.y.EaseIn(end.y, t));
        }

        public static Vector2 EaseOut(this Vector2 start, Vector2 end, float t)
        {
            return new Vector2(start.x.EaseOut(end.x, t), start.y.EaseOut(end.y, t));
        }

        public static Vector3 EaseIn(this Vector3 start, Vector3 end, float t)
        {
            return new Vector3(start.x.EaseIn(end.x, t), start.y.EaseIn(end.y, t), start.z.EaseIn(end.z, t));
        }

        public static Vector3 EaseOut(this Vector3 start, Vector3 end, float t)
        {
            return new Vector3(start.x.EaseOut(end.x, t), start.y.EaseOut(end.y, t), start.z.EaseOut(end.z, t));
        }

        public static Vector3 EaseInOut(this Vector3 start, Vector3 end, float t)
        {
            return new Vector3(start.x.EaseInOut(end.x, t), start.y.EaseInOut(end.y, t), start.z.EaseInOut(end.z, t));
        }
    }
}
