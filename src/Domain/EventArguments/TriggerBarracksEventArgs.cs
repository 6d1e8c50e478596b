/*
 * Carries a zone as a set of grid points, a summon count and the point of the triggering building;
 * the HashSet is held by reference, not copied.
 */
using System.Collections.Generic;

using Orx.Core.Common;

namespace Orx.Core.Domain.EventArguments
{
    public class TriggerBarracksEventArgs
    {
        public HashSet<Point> Zone { get;  }

        public int SummonCount { get; }

        public Point TriggerBuildingLocation { get; }

        public TriggerBarracksEventArgs(HashSet<Point> zone, int summonCount, Point triggerBuildingLocation)
        {
            Zone = zone;
            SummonCount = summonCount;
            TriggerBuildingLocation = triggerBuildingLocation;
        }
    }
}
