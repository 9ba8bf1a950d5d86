/*
 * Sorts Vector2 values by x ascending, and among equal x by y descending.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Helpers
{
    public class InRangeComparer : IComparer<Vector2>
    {
        public InRangeComparer() { }

        public int Compare(Vector2 a, Vector2 b)
        {
            if (a.x > b.x)
            {
                return 1;
            }
            else if (a.x == b.x)
            {
                // The arguments are reversed here, so (1, 5) sorts before (1, 2).
                return b.y.CompareTo(a.y);
            }
            else
            {
                return -1; // a.x < b.x
            }
        }
    }
}
