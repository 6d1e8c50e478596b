/*
 * Carries two point sets, one of removed locations and one of added locations.
 */
using Orx.Core.Common;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.EventArguments
{
    public class LocationsChangedEventArgs : EventArgs
    {
        public HashSet<Point> RemovedLocations { get; }
        public HashSet<Point> AddedLocations { get; }

        /// <summary>
        /// The constructor keeps the caller's set references, so later edits to those sets show
        /// through these properties.
        /// </summary>
        public LocationsChangedEventArgs(HashSet<Point> removedLocations, HashSet<Point> addedLocations) {
            RemovedLocations = removedLocations;
            AddedLocations = addedLocations;
        }
    }
}
