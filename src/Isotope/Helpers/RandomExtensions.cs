using UnityEngine;

namespace Isotope.Helpers
{
    /// <summary>
    /// Random integers through UnityEngine.Random, so a seeded Random gives the same picks.
    /// Upper bounds are exclusive, as list indexes need.
    /// </summary>
    public static class RandomExtensions
    {
        private static int _lastUnique = -1;

        /// <summary>
        /// A random int from 0 up to, not including, max.
        /// </summary>
        public static int Below(this int max)
        {
            return Random.Range(0, max);
        }

        /// <summary>
        /// A random int from min up to, not including, max.
        /// </summary>
        public static int Between(this int min, int max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// A random index below count that differs from the one this returned last, while there is
        /// more than one to choose from.
        /// </summary>
        public static int UniqueRandom(int count)
        {
            var index = count.Below();
            if (count > 1 && index == _lastUnique)
            {
                index = (index + 1 + (count - 1).Below()) % count;
            }
            _lastUnique = index;
            return index;
        }
    }
}
