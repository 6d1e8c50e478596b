/*
 * Gives random orderings of sequences and finds, among integers, the nearest value at or below a
 * target and the nearest value above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static IOrderedEnumerable<T> OrderByRandom<T>(this IEnumerable<T> list, Random rnd)
        {
            // Keys come from rnd.Next(10000) and are drawn when the result is enumerated, so each
            // enumeration reshuffles and advances rnd; equal keys keep their source order.
            return list.OrderBy(x => rnd.Next(10000));
        }
        
        public static IOrderedEnumerable<T> ThenByRandom<T>(this IOrderedEnumerable<T> list, Random rnd)
        {
            return list.ThenBy(x => rnd.Next(10000));
        }
        
        /// <summary>
        /// Returns the largest value not above target, or null when there is none: {3, 7, 10} with
        /// target 8 gives 7, and with target 7 also gives 7.
        /// </summary>
        public static int? ClosestLowTo(this IEnumerable<int> collection, int target) 
        {
            var closest = int.MaxValue;
            var minDifferenceWithSignal = int.MaxValue;
            foreach (var num in collection) 
            {
                // The subtraction is done in long so extreme values such as int.MinValue against a
                // positive target do not overflow.
                var difference = Math.Abs((long)num - target);
                if (num <= target && minDifferenceWithSignal > difference) 
                {
                    minDifferenceWithSignal = (int) difference;
                    closest = num;
                }
            }
            if (closest == int.MaxValue) 
            {
                return null;
            }
            return closest;
        }
        
        /// <summary>
        /// Same search, but strictly above target: {3, 7, 10} with target 7 gives 10, and an empty
        /// or all-lower collection gives null.
        /// </summary>
        public static int? ClosestHighTo(this IEnumerable<int> collection, int target) 
        {
            var closest = int.MinValue;
            var minDifferenceWithSignal = int.MaxValue;
            foreach (var num in collection) 
            {
                var difference = Math.Abs((long)num - target);
                if (num > target && minDifferenceWithSignal > difference) 
                {
                    minDifferenceWithSignal = (int) difference;
                    closest = num;
                }
            }
            if (closest == int.MinValue) 
            {
                return null;
            }
            return closest;
        }
    }
}
