using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Defence points per map direction. Every Direction value gets a sector up front, so a lookup
    /// by direction never misses.
    /// </summary>
    public class PlayerDefenceStatistic
    {
        public Dictionary<Direction, PlayerDefenceSectorInfo> Sectors;

        public PlayerDefenceStatistic()
        {
            Sectors = new Dictionary<Direction, PlayerDefenceSectorInfo>();
            foreach (var direction in Enum.GetValues(typeof(Direction)).Cast<Direction>())
            {
                Sectors.Add(direction, new PlayerDefenceSectorInfo());
            }
        }
    }

    /// <summary>
    /// Defence points of one sector, keyed by the location that provides them.
    /// </summary>
    public class PlayerDefenceSectorInfo
    {
        public Dictionary<Point, int> DefenceSources { get; }

        public PlayerDefenceSectorInfo()
        {
            DefenceSources = new Dictionary<Point, int>();
        }

        /// <summary>
        /// Sum of all sources. It is 0 when there are none.
        /// </summary>
        public int GetSectorPoints()
        {
            return DefenceSources.Sum(x => x.Value);
        }

        /// <summary>
        /// A repeated location overwrites its points rather than adding to them, so re-reporting a
        /// source never counts it twice.
        /// </summary>
        public void UpdateDefenceSource(Point location, int points)
        {
            if (DefenceSources.ContainsKey(location))
            {
                DefenceSources[location] = points;
                return;
            }

            DefenceSources.Add(location, points);
        }
    }
}
