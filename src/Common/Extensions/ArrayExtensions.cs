/*
 * Small array and list helpers: null-or-empty checks, clamped and wrapped indexing, rotation,
 * in-place shuffling, and intersection and equality tests on tag and value arrays. Only
 * RotateSides allocates a new array, and only Shuffle changes its input.
 */
namespace Orx.Core.Common.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class ArrayExtensions
    {
        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }
        
        /// <summary>
        /// Null or empty arrays give default(T); an index at or past the end yields the last item,
        /// e.g. length 3 and index 5 returns array[2].
        /// </summary>
        public static T GetByIndexOrLast<T>(this T[] array, int index)
        {
            if (array.IsNullOrEmpty())
            {
                return default;
            }

            var arrayLength = array.Length;

            // If index of item from array is more than array size - take last item
            if (index < arrayLength)
            {
                return array[index];
            }

            return array[arrayLength - 1];
        }

        /// <summary>
        /// True as soon as any tag equals any target tag by string value; an empty array on either
        /// side gives false.
        /// </summary>
        public static bool CanBeAttackedBy(this string[] tags, string[] targetTags)
        {
            for (var i = 0; i < tags.Length; ++i)
            {
                var tag = tags[i];
                for (var j = 0; j < targetTags.Length; ++j)
                {
                    if (tag == targetTags[j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rotates left into a new array: [a,b,c,d] with shift 1 gives [b,c,d,a]. The shift must be
        /// below the length, so an empty array throws for any non-negative shift.
        /// </summary>
        public static T[] RotateSides<T>(this T[] sides, int shift)
        {
            var length = sides.Length;

            if (shift > length - 1)
            {
                throw new NotSupportedException($"Invalid shift {shift}!");
            }

            var newSides = new T[length];

            for (var i = 0; i < length; ++i)
            {
                // Wraps once past the end, e.g. length 4, i 3 and shift 2 give index 5, which
                // becomes 1.
                var index = i + shift;
                
                if (index > length - 1)
                {
                    index -= length;
                }

                newSides[i] = sides[index];
            }

            return newSides;
        }

        /// <summary>
        /// Wraps by one length only, so the shift must be below twice the length: length 4 and
        /// shift 5 read index 1.
        /// </summary>
        public static T GetShifted<T>(this T[] sides, int shift)
        {
            if (shift > sides.Length - 1)
            {
                shift -= sides.Length;
            }

            return sides[shift];
        }

        /// <summary>
        /// Fisher-Yates shuffle in place. Each step swaps slot n with a random slot from 0 to n
        /// inclusive, so lists of zero or one item are left unchanged.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list, Random random)
        {
            var n = list.Count;
            while (n > 1)
            {
                n--;
                var k = random.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static bool HasIntersection<T>(this T[] array1, T[] array2)
        {
            for (var i = 0; i < array1.Length; ++i)
            {
                var item = array1[i];
                if (array2.ContainsElement(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses Array.IndexOf, so matching follows the element type's default equality.
        /// </summary>
        public static bool ContainsElement<T>(this T[] array, T value)
        {
            return Array.IndexOf(array, value) != -1;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both arrays need the same length
        /// and the same strings in the same order.
        /// </summary>
        public static bool IsEqualTo(this string[] oldValues, string[] newValues)
        {
            if (oldValues == null && newValues == null)
            {
                return true;
            }

            if (oldValues != null && newValues != null)
            {
                var oldValuesLength = oldValues.Length;
                
                if (oldValuesLength != newValues.Length)
                {
                    return false;
                }

                for (var i = 0; i < oldValuesLength; ++i)
                {
                    if (newValues[i] != oldValues[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
