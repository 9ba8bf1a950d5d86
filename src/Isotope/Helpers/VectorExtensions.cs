using UnityEngine;

namespace Isotope.Helpers
{
    /// <summary>
    /// Copies of a vector with one component replaced.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector3 X(this Vector3 vector, float x)
        {
            return new Vector3(x, vector.y, vector.z);
        }

        public static Vector3 Y(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }

        public static Vector3 Z(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        /// <summary>
        /// The facing along the longer of the x and z axes of a delta, or current when the delta
        /// is nothing.
        /// </summary>
        public static Vector3 Face(this Vector3 delta, Vector3 current)
        {
            if (Mathf.Abs(delta.x) < 0.5f && Mathf.Abs(delta.z) < 0.5f)
            {
                return current;
            }
            return Mathf.Abs(delta.x) >= Mathf.Abs(delta.z) ? new Vector3(Mathf.Sign(delta.x), 0, 0) : new Vector3(0, 0, Mathf.Sign(delta.z));
        }

        /// <summary>
        /// The direction in degrees, 0 to 360, counted anticlockwise from the right, so up is 90.
        /// </summary>
        public static float GetAngle(this Vector2 vector)
        {
            var angle = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
            return angle < 0 ? angle + 360f : angle;
        }

        public static Vector2 X(this Vector2 vector, float x)
        {
            return new Vector2(x, vector.y);
        }

        public static Vector2 Y(this Vector2 vector, float y)
        {
            return new Vector2(vector.x, y);
        }
    }
}
