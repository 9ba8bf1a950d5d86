/*
 * Treats two Vector3 values as equal when they fall into the same one of four direction groups, so
 * a HashSet or Dictionary built with it keys on the group rather than on the exact vector.
 */
using System.Collections.Generic;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Helpers
{
    public class DirectionComparer : IEqualityComparer<Vector3>
    {
        /// <summary>
        /// Created on the first read of Default and reused after that; the comparer holds no state,
        /// so any instance, including ones made with the public constructor, behaves the same.
        /// </summary>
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
        /// in Back, so back, up and zero all compare equal.
        /// </summary>
        int GetDirection(Vector3 vector)
        {
            // Length counts as well as direction: (2, 0, 0) is not equal to Vector3.right, so it
            // falls through to Back.
            if (vector == Vector3.right)
            {
                return (int)Directions.Right;
            }
            else if (vector == Vector3.left)
            {
                return (int)Directions.Left;
            }
            else if (vector == Vector3.forward)
            {
                return (int)Directions.Forward;
            }
            else
            {
                return (int)Directions.Back;
            }
        }

        /// <summary>
        /// Returning the group code keeps hashes consistent with Equals, because any two vectors in
        /// one group get the same hash.
        /// </summary>
        public int GetHashCode(Vector3 obj)
        {
            return GetDirection(obj);
        }
    }
}
