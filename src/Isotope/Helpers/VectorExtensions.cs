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
