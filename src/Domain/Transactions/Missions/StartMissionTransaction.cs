/*
 * Sets up a mission's opening state by queuing three groups in order: the start location's tiles,
 * the neutral side buildings, then the mission's initial spells. Side buildings are handled
 * differently: their tiles are created, registered and reserved immediately, and only the
 * buildings themselves are queued. Their locations are drawn from the soil service's blocked
 * locations, in an order shuffled with a Random seeded by the mission seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Buildings;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.Domain.Transactions.Tiles;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Missions
{
    public class StartMissionTransaction : BaseTransaction
    {
        private readonly Mission _mission;

        public StartMissionTransaction(Mission mission)
        {
            _mission = mission;
        }
        
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            AddStartLocationTiles(context, transactionsQueue);
            AddSideBuildings(context, transactionsQueue);
            CastStartMissionSpells(context, transactionsQueue);
            
            return true;
        }

        private void CastStartMissionSpells(IContext context, Queue<ITransaction> transactionsQueue)
        {
            var initialSpells = context.MissionDataManager.Mission.InitialSpells;
            if (initialSpells == null)
            {
                return;
            }
            foreach (var spellCode in initialSpells)
            {
                // Initial spells are created with null for every argument but the code and game
                // data. Codes SpellFactory rejects are skipped.
                if (SpellFactory.TryCreateSpell(spellCode, null, null, null, context.GameDataManager, out var spellTransaction))
                {
                    transactionsQueue.Enqueue(spellTransaction);
                }
            }
        }

        private void AddStartLocationTiles(IContext context, Queue<ITransaction> transactionsQueue)
        {
            var startLocationModel = context.GameDataManager.StartLocations.GetItem(_mission.StartLocationCode);
            // A start location without tiles throws, stopping the mission start.
            if (startLocationModel.StartTiles.Length < 1)
            {
                throw new ApplicationException("Start Tiles are missing!");
            }

            foreach (var startTileModel in startLocationModel.StartTiles)
            {
                var addTileStep1Transaction = new AddTileTransactionStep1(startTileModel.TileCode, startTileModel.Rotation, startTileModel.Point, null);
                transactionsQueue.Enqueue(addTileStep1Transaction);
            }
        }

        private void AddSideBuildings(IContext context, Queue<ITransaction> transactionsQueue)
        {
            // The set is replaced, not cleared, and then filled with every side building location.
            context.MissionDataManager.NeutralSideBuildingLocations = new HashSet<Point>();
            var sideBuildingSpawnInfos = CreateSideBuildingsToSpawn(context);
            foreach (var sideBuildingSpawnInfo in sideBuildingSpawnInfos)
            {
                var location = sideBuildingSpawnInfo.Location;
                // The tile is built and registered directly, and its location reserved, before the
                // building transaction is queued.
                var tile = new Tile(location, sideBuildingSpawnInfo.LocationSides, true);
                context.MissionDataManager.Tiles.Add(location, tile);
                context.MissionDataManager.NeutralSideBuildingLocations.Add(location);
                context.ReserveLocationService.ReserveLocation(location, false);
                
                var buildingTransaction = new AddBuildingTransaction(
                    sideBuildingSpawnInfo.TileBuilding, 
                    location, 
                    isHidden: sideBuildingSpawnInfo.SideBuildingIsHidden,
                    isNeutral: true
                );
                transactionsQueue.Enqueue(buildingTransaction);
            }
        }
        
        private List<SideBuildingSpawnInfo> CreateSideBuildingsToSpawn(IContext context)
        {
            var result = new List<SideBuildingSpawnInfo>();
            // Seeding with the mission seed makes the random choices repeat for the same seed.
            var random = new Random(_mission.Seed);
            var excludedLocations = context.SoilService.BlockedLocations;
            // Candidates are copied into a list, so chosen locations can be removed and never
            // given to a second building.
            var locations = excludedLocations.OrderByRandom(random).ToList();
            foreach (var sideBuildingSettings in _mission.SideBuildings)
            {
                // Each settings entry asks for Count buildings. Each one takes the first suitable
                // location in the shuffled list; if none fits, that building is not created.
                for (int i = 0; i < sideBuildingSettings.Count; i++)
                {
                    foreach (var location in locations)
                    {
                        var locationSides = location.GetSides(context.MissionDataManager.Borders);
                        if (SideBuildingHelper.LocationIsSuitable(location, context.SoilService.Soils, 
                                sideBuildingSettings.SideSets, locationSides, 
                                out var sideSet, out var rotation))
                        {
                            var sideBuildingSpawnInfo = SideBuildingHelper.CreateSideBuildingSpawnInfo(sideBuildingSettings, sideSet, rotation, 
                                location, locationSides, random, context.GameDataManager);
                            result.Add(sideBuildingSpawnInfo);
                            // The break right after Remove also leaves the foreach before the
                            // changed list is enumerated again, which List would reject with an
                            // exception.
                            locations.Remove(location);
                            break;
                        }
                    }
                }
            }

            return result;
        }
    }
}
