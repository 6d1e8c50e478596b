/*
 * Memoises whether a card code is suitable at a location. A lookup returns the stored answer for
 * that pair, or computes it once through the supplied delegate. Invalidation drops every stored
 * answer for the given locations.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;

namespace Orx.Core.Domain
{
    public class LocationsIsSuitableCache
    {
        private class LocationSuitablePair
        {
            public Point Location { get; }
            public string CardCode { get; }
            public bool IsSuitable { get; }

            public LocationSuitablePair(Point location, string cardCode, bool isSuitable)
            {
                Location = location;
                CardCode = cardCode;
                IsSuitable = isSuitable;
            }
        }
        
        private readonly List<LocationSuitablePair> _cachedIsSuitablePairs = new List<LocationSuitablePair>(); 
        
        /// <summary>
        /// Linear scan of a list; getIsSuitable runs only on a miss, and its result is stored, so
        /// each pair is held at most once.
        /// </summary>
        public bool IsSuitable(Point location, string cardCode, Func<bool> getIsSuitable)
        {
            foreach (var pair in _cachedIsSuitablePairs)
            {
                if (pair.Location == location && pair.CardCode == cardCode)
                {
                    return pair.IsSuitable;
                }
            }
            
            bool isSuitable = getIsSuitable.Invoke();
            _cachedIsSuitablePairs.Add(new LocationSuitablePair(location, cardCode, isSuitable));
            return isSuitable;
        }

        public void InvalidateIsSuitableCache(HashSet<Point> locationsToClear)
        {
            foreach (Point location in locationsToClear)
            {
                // Removes entries for every card code at this location; an empty set clears
                // nothing.
                _cachedIsSuitablePairs.RemoveAll(x => x.Location == location);
            }
        }
    }
}
