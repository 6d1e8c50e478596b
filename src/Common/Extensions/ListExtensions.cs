/*
 * Treats a null list the same as an empty one in a single check.
 */
using System.Collections.Generic;

namespace Orx.Core.Common.Extensions
{
    public static class ListExtensions
    {
        public static bool IsNullOrEmpty<T>(this IList<T> array)
        {
            return array == null || array.Count == 0;
        }
    }
}
