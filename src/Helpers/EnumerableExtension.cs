/*
 * An in-place shuffle that swaps each position with a randomly chosen later one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace garviNo.Helpers
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// One shared Random, so quick repeated shuffles do not reuse the same time-based seed.
        /// </summary>
        private static readonly Random Rnd = new Random();
        public static void Shuffle<T>(this IList<T> list)
        {
            if (list.Count == 0) return;

            for (var i = 0; i < list.Count; i++)
            {
                var oldValue = list[i];
                // The range runs from i to Count-1, so an item may stay where it is.
                var swapIndex = Rnd.Next(i, list.Count);
                list[i] = list[swapIndex];
                list[swapIndex] = oldValue;
            }
        }
    }
}
