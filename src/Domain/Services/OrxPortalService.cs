/*
 * Maintains a set of candidate portal spots: points within range 2 of a player tile that hold no
 * tile and are not reserved. The set is seeded from player tiles at construction and grown on
 * every TileAdded event. SpawnPortals draws random candidates that are still unreserved and
 * creates an OrxPortal on each.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Services
{
    public class OrxPortalService : BaseEntity, IConsumer<TileAddedEventArgs, GameData.Enums.MissionEvent>
    {
        readonly IMissionDataManager _missionDataManager;
        readonly MissionMessenger _missionMessenger;
        readonly OrxService _orxService;
        readonly ReserveLocationService _reserveLocationService;
        readonly HashSet<Point> _portalZoneLocations;

        public OrxPortalService(
            IMissionDataManager missionDataManager,
            MissionMessenger missionMessenger,
            OrxService orxService,
            ReserveLocationService reserveLocationService,
            TileService tileService)
        {
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _orxService = orxService;
            _reserveLocationService = reserveLocationService;
            _portalZoneLocations = new HashSet<Point>();
            var playerTileLocations = tileService.GetPlayerTileLocations();
            foreach (Point playerTileLocation in playerTileLocations)
            {
                UpdatePortalZoneLocations(playerTileLocation);
            }

            _missionMessenger.Register(GameData.Enums.MissionEvent.TileAdded, this);
        }

        public void SpawnPortals(int numberOfPortals, string spawnUnitCode, int numberOfSpawnedUnits)
        {
            // Reservations are checked again here because a point can become reserved after it
            // entered the set. Take returns fewer when candidates run short. Example: 3 portals
            // requested with 2 free candidates gives 2 portals.
            var spawnLocations = _portalZoneLocations
                .Where(x => !_missionDataManager.ReservedLocations.ContainsKey(x))
                .OrderByRandom(RandomHelper.TrueRnd)
                .Take(numberOfPortals);
            foreach (Point spawnLocation in spawnLocations)
            {
                // The portal is not stored here; it receives the services it needs through its
                // constructor.
                var orxPortal = new OrxPortal(spawnLocation, spawnUnitCode, numberOfSpawnedUnits, _reserveLocationService, _missionMessenger, _orxService);
            }
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            UpdatePortalZoneLocations(eventArgs.Tile.Location);
        }

        void UpdatePortalZoneLocations(Point addedTileLocation)
        {
            // The added tile's own point is no longer free, so it leaves the candidate set.
            _portalZoneLocations.Remove(addedTileLocation);
            var squareRange = addedTileLocation.GetSquareRangeHashSet(2);
            foreach (Point point in squareRange)
            {
                // Points already holding a tile or reserved are not added. A candidate can still
                // become reserved later, which SpawnPortals filters out.
                if (!_missionDataManager.Tiles.ContainsKey(point) &&
                    !_missionDataManager.ReservedLocations.ContainsKey(point))
                {
                    _portalZoneLocations.Add(point);
                }
            }
        }
    }
}
