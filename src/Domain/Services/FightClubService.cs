/*
 * Registry of fight club plugins keyed by their grid location. It routes a camp to the plugin at a
 * given point and lists the locations whose plugin is active.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class FightClubService
    {
        private readonly Dictionary<Point, FightClubPlugin> _plugins;

        public FightClubService()
        {
            _plugins = new Dictionary<Point, FightClubPlugin>();
        }

        public void Register(FightClubPlugin fightClubPlugin)
        {
            // Dictionary.Add throws if a plugin is already registered at the same location.
            _plugins.Add(fightClubPlugin.Location, fightClubPlugin);
        }

        public void Remove(FightClubPlugin fightClubPlugin)
        {
            _plugins.Remove(fightClubPlugin.Location);
        }

        public bool TrySendToFightClub(Point location, Camp camp)
        {
            // Returns false, and registers nothing, when no plugin sits at that point.
            if (_plugins.TryGetValue(location, out var fightClubPlugin))
            {
                fightClubPlugin.Register(camp);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Evaluated lazily: IsActive is read while the sequence is enumerated, not when the method
        /// is called.
        /// </summary>
        public IEnumerable<Point> GetActiveFightClubLocations()
        {
            foreach (var fightClubPlugin in _plugins.Values)
            {
                if (fightClubPlugin.IsActive)
                {
                    yield return fightClubPlugin.Location;
                }
            }
        }
    }
}
