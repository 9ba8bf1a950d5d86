using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Isotope.Helpers
{
    /// <summary>
    /// List extensions.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Holds one comparer per element type, filled by GetComparer on first request.
        /// </summary>
        private static Dictionary<Type, object> ComparerCache = new Dictionary<Type, object>();

        /// <summary>
        /// Returns the first element in the given list,
        /// or the default element of its type T if not available.
        /// </summary>
        /// <returns>The element at the front of the list.</returns>
        /// <param name="list">The list itself.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static T QFirst<T>(this IList<T> list)
        {
            // On an empty list this returns default(T), which looks the same as a stored default
            // element.
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the original list in shuffled form to provide some added randomness.
        /// </summary>
        /// <returns>The shuffled list.</returns>
        /// <param name="list">The list itself.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static IList<T> Shuffle<T>(this IList<T> list)
        {
            // In-place Fisher-Yates shuffle. It returns the same list instance, not a copy. An
            // empty list is returned unchanged.
            int count = list.Count;
            int idx;
            T cache;

            // Loop through each element
            for (int i = 0; i < count; i++)
            {
                // Get a random index in the range [i, count)
                idx = i + RandomExtensions.Below(count - i);

                // Swap current element with element at index
                cache = list[idx];
                list[idx] = list[i];
                list[i] = cache;
            }

            return list;
        }

        /// <summary>
        /// Returns the number of elements in the given list to satisfy the given predicate.
        /// </summary>
        /// <returns>The number of elements that satisfy the predicate.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static int QCount<T>(this IList<T> list, Func<T, bool> predicate)
        {
            int count = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Removes all element in the given list that satisfies the given predicate.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static void QRemoveAll<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    // RemoveAt shifts the next element into slot i, and the decrement re-checks
                    // that slot so adjacent matches are not skipped. Example: [a, a, b] with
                    // predicate x == a ends as [b].
                    list.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Removes the given element in the given list.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The element to remove.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static void QRemove<T>(this IList<T> list, T t)
        {
            // Removes only the first equal element, so later duplicates stay. A missing element
            // gives -1, and the range check turns that into a no-op.
            int index = list.QIndexOf(t);

            if (index >= 0 && index < list.Count)
            {
                list.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the given element in the given list in reverse, if more than one matching element is found.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The element to remove</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static void QRemoveReverse<T>(this IList<T> list, T t)
        {
            // Removes only the last equal element, so [x, y, x] becomes [x, y].
            int index = list.QIndexOfReverse(t);

            if (index >= 0 && index < list.Count)
            {
                list.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns true if there is at least one element in the given list that satisfies the given predicate.
        /// </summary>
        /// <returns>Whether there is at least one element satisfying the predicate.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static bool QAny<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first element in the given list that satisfies the given predicate.
        /// </summary>
        /// <returns>The an element satisfying the predicate, or default if there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static T QFind<T>(this IList<T> list, Func<T, bool> predicate)
        {
            // Returns default(T) when nothing matches, so a match equal to default(T) looks the
            // same as no match.
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    return list[i];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns the last element in the given list that satisfies the given predicate.
        /// </summary>
        /// <returns>An element satisfying the predicate, or default if there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static T QLast<T>(this IList<T> list, Func<T, bool> predicate)
        {
            // Scans from the end. As with QFind, a match equal to default(T) looks the same as no
            // match.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (predicate(list[i]))
                {
                    return list[i];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns the last element in the given list.
        /// </summary>
        /// <returns>The last element in the list, or default if the list is empty.</returns>
        /// <param name="list">The list itself.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static T QLast<T>(this IList<T> list)
        {
            if (list.Count > 0)
            {
                return list[list.Count - 1];
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Determines whether the given list contains the given element.
        /// </summary>
        /// <returns><c>true</c> if the given element exists; otherwise, <c>false</c>.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The element.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static bool QContains<T>(this IList<T> list, T t)
        {
            return QIndexOf(list, t) >= 0;
        }

        /// <summary>
        /// Adds elements in the given list that satisfy the given predicate to the target list.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="target">The target list to add elements to.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static void QAddWhere<T>(this IList<T> list, IList<T> target, Func<T, bool> predicate)
        {
            // Appends to target without clearing it, keeping the source order.
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    target.Add(list[i]);
                }
            }
        }

        /// <summary>
        /// Adds all elements given the given selector function to the target list.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="target">The target list.</param>
        /// <param name="selector">The function to apply to the elements.</param>
        /// <typeparam name="T">The original element type.</typeparam>
        /// <typeparam name="S">The target element type.</typeparam>
        public static void QSelectTo<T, S>(this IList<T> list, IList<S> target, Func<T, S> selector)
        {
            // Appends one result per element, in order, after whatever target already holds.
            for (int i = 0; i < list.Count; i++)
            {
                target.Add(selector(list[i]));
            }
        }

        /// <summary>
        /// Returns the index of the first element in the given list that satisfies the given predicate, or -1 is there are none.
        /// </summary>
        /// <returns>The index of the first element satisfying the predicate, or -1 if there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="predicate">The predicate.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static int QIndexOf<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the index of the first element in the given list that equals the given element, or -1 if there are none.
        /// </summary>
        /// <returns>The index of the first equal element, or -1 is there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The element.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static int QIndexOf<T>(this IList<T> list, T t)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // EqualityComparer<T>.Default uses IEquatable<T>.Equals when T implements it, and
                // Object.Equals otherwise.
                if (EqualityComparer<T>.Default.Equals(list[i], t))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the index of the first element in the given list in reverse that equals the given element, or -1 if there are none.
        /// </summary>
        /// <returns>The index of the first equal element, or -1 is there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The element.</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static int QIndexOfReverse<T>(this IList<T> list, T t)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (EqualityComparer<T>.Default.Equals(list[i], t))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Determines whether the given list of vectors contains the given vector.
        /// </summary>
        /// <returns><c>true</c> if the given vector exists; otherwise, <c>false</c>.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The vector to search.</param>
        public static bool QVectorContains(this IList<Vector3> list, Vector3 t)
        {
            // Goes through Vector3 ==, so it can find vectors that QContains, using exact Equals,
            // would miss.
            return QVectorIndexOf(list, t) >= 0;
        }

        /// <summary>
        /// Removes the given vector in the given list.
        /// </summary>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The vector to remove.</param>
        public static void QVectorRemove(this IList<Vector3> list, Vector3 t)
        {
            int index = list.QVectorIndexOf(t);
            if (index >= 0 && index < list.Count)
                list.RemoveAt(index);
        }

        /// <summary>
        /// Returns the index of the first vector in the given list that equals the given vector, or -1 if there are none.
        /// </summary>
        /// <returns>The index of the first equal vector, or -1 is there are none.</returns>
        /// <param name="list">The list itself.</param>
        /// <param name="t">The vector to search.</param>
        public static int QVectorIndexOf(this IList<Vector3> list, Vector3 t)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Unity's Vector3 == treats vectors within a tiny tolerance as equal, while
                // Vector3.Equals is exact. This finds vectors that differ only by float rounding.
                if (list[i] == t)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets an equality comparer for the given list type.
        /// Internally caches comparers in order to avoid expensive resource allocation and instantiation.
        /// </summary>
        /// <returns>The comparer.</returns>
        /// <typeparam name="T">The list type.</typeparam>
        public static IEqualityComparer<T> GetComparer<T>()
        {
            Type type = typeof(T);

            // The first request for a type stores EqualityComparer<T>.Default, and later requests
            // return that stored instance.
            if (!ComparerCache.ContainsKey(type))
            {
                ComparerCache.Add(type, EqualityComparer<T>.Default);
            }

            // The stored object came from EqualityComparer<T>.Default for the same T, so this cast
            // always succeeds.
            return ComparerCache[type] as EqualityComparer<T>;
        }

        /// <summary>
        /// Returns a random element in the given list.
        /// </summary>
        /// <returns>The element.</returns>
        /// <typeparam name="T">The element type.</typeparam>
        public static T Random<T>(this IList<T> list)
        {
            // Needs at least one element, since an empty list has no valid index.
            return list[RandomExtensions.Below(list.Count)];
        }
    }

}
