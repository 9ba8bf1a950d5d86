using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Helpers
{
    /// <summary>
    /// Groups vectors into four direction buckets. Equals and GetHashCode both use the bucket, so
    /// sets and dictionaries built with this comparer merge keys by direction.
    /// </summary>
    public class DirectionComparer : IEqualityComparer<Vector3>
    {
        static DirectionComparer _default;

        public DirectionComparer() { }

        public static DirectionComparer Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new DirectionComparer();
                }

                return _default;
            }
        }

        public bool Equals(Vector3 x, Vector3 y)
        {
            return GetDirection(x) == GetDirection(y);
        }

        /// <summary>
        /// Vector3 == tolerates tiny float error. Anything other than right, left or forward lands
        /// in 2, so back, up and zero all compare equal.
        /// </summary>
        int GetDirection(Vector3 vector)
        {
            if (vector == Vector3.right)
            {
                return 1;
            }
            else if (vector == Vector3.left)
            {
                return 3;
            }
            else if (vector == Vector3.forward)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }

        public int GetHashCode(Vector3 obj)
        {
            return GetDirection(obj);
        }
    }
}
