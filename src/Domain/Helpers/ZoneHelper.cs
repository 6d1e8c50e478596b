/*
 * Splits a point set into connected zones, where two points join when one lies in the other's
 * GetNeighbours set. Points are consumed in queue order, and each one is joined to every existing
 * zone it touches. Zones bridged by that point are merged.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;

namespace Orx.Core.Domain.Helpers
{
    public static class ZoneHelper
    {
        internal static List<HashSet<Point>> GetZones(HashSet<Point> points)
        {
            var zones = new List<HashSet<Point>>();

            Queue<Point> queue = new Queue<Point>(points);

            while (queue.Count > 0)
            {
                Point prevPoint = queue.Dequeue();

                int overlappingZonesCount = 0;

                foreach (HashSet<Point> zone in zones)
                {
                    // The point goes into every touching zone, which lets the merge step find them
                    // all through Contains.
                    if (zone.Overlaps(prevPoint.GetNeighbours()))
                    {
                        zone.Add(prevPoint);
                        overlappingZonesCount++;
                    }
                }

                if (overlappingZonesCount == 0)
                {
                    zones.Add(new HashSet<Point>
                    {
                        prevPoint
                    });
                }

                // For example, suppose (1,0) neighbours both (0,0) and (2,0) and the points are
                // processed in that order. After the first two make separate zones, (1,0) joins
                // both, and they become one zone appended at the end of the list.
                if (zones.Count > 1 && overlappingZonesCount > 1)
                {
                    List<HashSet<Point>> newZones = new List<HashSet<Point>>();
                    HashSet<Point> unionZone = new HashSet<Point>(); 
                    
                    foreach (HashSet<Point> zone in zones)
                    {
                        if (zone.Contains(prevPoint))
                        {
                            unionZone.UnionWith(zone);
                        }
                        else
                        {
                            newZones.Add(zone);
                        }
                    }
                    newZones.Add(unionZone);
                    zones = new List<HashSet<Point>>(newZones);
                }
            }

            return zones;
        }

    }
}
