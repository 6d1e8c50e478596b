/*
 * Picks a mission's wave timing and spawn point order once, at construction: orx spawn points are
 * sorted farthest from the center first, and one spawn time collection is chosen at random from
 * the mission's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class MissionWaveSettings
    {
        public SpawnTimeCollectionModel SpawnTimeCollection { get; }
        public OrxSpawnPoint[] OrderedOrxSpawnPoints { get; }

        public MissionWaveSettings(
            Random missionRnd,
            MissionModel missionModel,
            List<VillageSpawnPoint> villageSpawnPoints,
            IGameDataManager gameDataManager)
        {
            OrderedOrxSpawnPoints = GetOrderedOrxSpawnPoints(villageSpawnPoints);

            // Shuffles the mission's collection codes with the mission random source and takes the
            // first; an empty list makes First throw InvalidOperationException.
            SpawnTimeCollection = gameDataManager.OrxSpawnTimeCollections.GetItem(
                missionModel.OrxSpawnTimeCollections.OrderByRandom(missionRnd).First()
            );
        }

        private OrxSpawnPoint[] GetOrderedOrxSpawnPoints(IEnumerable<VillageSpawnPoint> villageSpawnPoints)
        {
            // OrderByDescending is stable, so points at equal distance from the center keep their
            // input order.
            return villageSpawnPoints.OrderByDescending(x =>
                Common.Point.Distance(x.Location, Common.Point.Center)).Select(x => x.OrxSpawnPoint).ToArray();
        }
    }
}
