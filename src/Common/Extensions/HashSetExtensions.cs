/*
 * Picks a random member of a set, and unions a collection into a set only when both are non-null.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Orx.Core.Common.Extensions
{
    public static class HashSetExtensions
    {
        public static T GetRandomElement<T>(this HashSet<T> set, Random rnd)
        {
            // ElementAt walks the set, so this is linear in its size; an empty set makes
            // ElementAt(0) throw.
            return set.ElementAt(rnd.Next(set.Count));

        }

        public static void UnionIfNotNull<T>(this HashSet<T> set, IEnumerable<T> collection)
        {
            if (set != null && collection != null)
            {
                set.UnionWith(collection);
            }
        }
    }
}
