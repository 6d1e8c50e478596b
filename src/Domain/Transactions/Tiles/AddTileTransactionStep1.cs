/*
 * First half of placing a tile, given a tile code, rotation and location. It queues a transaction
 * for each building on the tile, with a closing transaction after any castle or road parts. It
 * then records the tile in mission data, updates borders and the available and blocked locations,
 * and opens vaults, villages or neutral buildings next to it. The tile is added immediately, but
 * the building transactions only run later from the queue. AddTileTransactionStep2, queued last,
 * receives the ordinary building transactions and waits for them before announcing the tile.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Buildings;
using Orx.Core.Domain.Transactions.Castles;
using Orx.Core.Domain.Transactions.NomadLands;
using Orx.Core.Domain.Transactions.Roads;
using Orx.Core.Extensions;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Tiles
{
    public class AddTileTransactionStep1 : BaseTransaction
    {
        private readonly string _tileCode;
        private readonly Rotation _rotation;
        private readonly Point _location;
        /// <summary>
        /// Despite the name this holds Guids. It is handed unchanged, possibly null, to every
        /// non-castle, non-road TileBuilding.
        /// </summary>
        private readonly HashSet<Guid> _preselectedCardCodes;

        public AddTileTransactionStep1(string tileCode, Rotation rotation, Point location, HashSet<Guid> preselectedCardCodes = null)
        {
            _tileCode = tileCode;
            _rotation = rotation;
            _location = location;
            _preselectedCardCodes = preselectedCardCodes;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // An occupied location ends the transaction as a success with nothing done, so a
            // repeated placement is a no-op.
            if (context.MissionDataManager.Tiles.ContainsKey(_location)) {
                return true;
            }

            // An unknown tile code is also a silent success.
            if (!context.GameDataManager.Tiles.TryGetItem(_tileCode, out var tileModel)) {
                return true;
            }

            // Building transactions are queued before the tile exists in mission data. Step2 is
            // enqueued after all of them, so it sits behind every one in the queue.
            CreateTileBuildings(context, transactionsQueue, tileModel, out var addBuildingTransactions);
            var tile = AddTile(context, tileModel);
            TryOpenNeighbours(context, tileModel, messageOutbox);
            
            transactionsQueue.Enqueue(new AddTileTransactionStep2(addBuildingTransactions, tile));
            return true;
        }

        /// <summary>
        /// Castle parts and road parts each get their own transaction type and are collected for a
        /// closing step. Every other building type becomes an AddBuildingTransaction, which is
        /// returned to the caller for Step2.
        /// </summary>
        private void CreateTileBuildings(IContext context, Queue<ITransaction> transactionsQueue, TileModel tileModel, out List<AddBuildingTransaction> addBuildingTransactions)
        {
            var addCastlePartTransactions = new List<AddCastlePartTransaction>();
            var addRoadPartTransactions = new List<AddRoadPartTransaction>();
            addBuildingTransactions = new List<AddBuildingTransaction>();
            foreach (var tileBuildingModel in tileModel.Buildings) {
                var buildingModel = tileBuildingModel.GetBuildingModel(context.GameDataManager);
                switch (buildingModel.Type) {
                    case BuildingType.Castle:
                        var addCastlePartTransaction = new AddCastlePartTransaction(tileBuildingModel, _rotation, _location);
                        addCastlePartTransactions.Add(addCastlePartTransaction);
                        transactionsQueue.Enqueue(addCastlePartTransaction);
                        break;
                    case BuildingType.Road:
                        var addRoadPartTransaction = new AddRoadPartTransaction(tileBuildingModel, _rotation, _location);
                        addRoadPartTransactions.Add(addRoadPartTransaction);
                        transactionsQueue.Enqueue(addRoadPartTransaction);
                        break;
                    default:
                        // The prefab's rotation combines the tile's rotation with the building's
                        // own prefab rotation index.
                        var rotatedPrefabRotation = _rotation.Rotate(tileBuildingModel.BuildingPrefabRotationIndex);
                        var building = new TileBuilding(tileBuildingModel.BuildingCode, tileBuildingModel.BuildingPrefabCode, rotatedPrefabRotation, _preselectedCardCodes);
                        // Tile buildings are added with a null element and both flags false.
                        var addBuildingTransaction = new AddBuildingTransaction(building, _location, null, false, false);
                        addBuildingTransactions.Add(addBuildingTransaction);
                        transactionsQueue.Enqueue(addBuildingTransaction);
                        break;
                }
            }
            
             // One CloseCastlesTransaction covers all castle parts of this tile and is queued
             // after every part transaction. Tiles without castle parts get none. Roads below
             // follow the same rule.
             if (addCastlePartTransactions.Count > 0) {
                transactionsQueue.Enqueue(new CloseCastlesTransaction(addCastlePartTransactions, _location));
            }

            if (addRoadPartTransactions.Count > 0) {
                transactionsQueue.Enqueue(new CloseRoadsTransaction(addRoadPartTransactions, _location));
            }

        }

        /// <summary>
        /// Registers the tile at the location, fills its borders, and marks the location as used.
        /// It then offers the neighbours as available locations, applies any blocked locations from
        /// the model, and invalidates the suitability cache for the tile.
        /// </summary>
        private Tile AddTile(IContext context, TileModel tileModel)
        {
            var tile = new Tile(tileModel, _location, _rotation);
            // Dictionary Add would throw on an existing key, but TryProcessInner has already
            // returned for occupied locations.
            context.MissionDataManager.Tiles.Add(_location, tile);
            context.TileService.FillBorders(tile.Location, tile.Sides);
            // The location leaves the available set before its neighbours are offered.
            context.ReserveLocationService.RemoveAvailableLocation(_location);
            context.ReserveLocationService.TryAddNeighboursToAvailableLocations(_location, false);
            context.BlockedLocationService.AddBlockedLocationsIfAny(tileModel, _rotation, _location);

            context.TileService.InvalidateIsSuitableCache(tile);

            return tile;
        }

        private void TryOpenNeighbours(IContext context, TileModel tileModel, List<IMissionEventArgs> messageOutbox)
        {
            // Neutral tiles never open neighbours. Other tiles do when they have no buildings or
            // at least one non-vault building, so a tile whose only building is a vault opens
            // nothing.
            var opensNeighboringTiles = !tileModel.IsNeutral() && (tileModel.Buildings.Count == 0 || tileModel.Buildings.Any(x => !x.GetBuildingModel(context.GameDataManager).Type.IsVault()));
            if (opensNeighboringTiles) {
                //we need to check all neighbors even if one of them has already opened
                foreach (var neighbor in _location.GetNeighbours()) {
                    // The || short-circuits: vault first, then village, then neutral building.
                    // Only the first match at a neighbour is applied.
                    if (TryOpenVault(context.MissionDataManager, neighbor) || TryOpenVillage(context.VillageService, neighbor) || TryCaptureNeutralBuilding(context.MissionDataManager, neighbor)) {
                        // An opened neighbour's own neighbours become available locations. If a
                        // tile exists there, it is switched to the player and a TileAdded message
                        // with null buildings goes to the outbox.
                        context.ReserveLocationService.TryAddNeighboursToAvailableLocations(neighbor, false);

                        if (context.MissionDataManager.Tiles.TryGetValue(neighbor, out var neighborTile)) {
                            neighborTile.ToPlayer();
                            context.MissionMessenger.TileAdded(new TileAddedEventArgs(neighborTile, null), messageOutbox);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the vault stored at the location, if any, and reports whether one was found.
        /// </summary>
        private bool TryOpenVault(Environments.IMissionDataManager missionDataManager, Point location)
        {
            if (missionDataManager.Vaults.TryGetValue(location, out var vault)) {
                vault.OpenVault();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear scan with the count read once. Only the first village found at the location is
        /// converted.
        /// </summary>
        private bool TryOpenVillage(Services.IVillageService villageService, Point location)
        {
            var villages = villageService.Villages;
            for (int i = 0, count = villages.Count; i < count; i++) {
                var village = villages[i];
                if (village.Location == location) {
                    village.ConvertToPlayerVillage();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The location must be listed as a neutral-side building location. The first building
        /// found there changes side. If the location is listed but no building matches, it returns
        /// false.
        /// </summary>
        private bool TryCaptureNeutralBuilding(Environments.IMissionDataManager missionDataManager, Point location)
        {
            if (missionDataManager.NeutralSideBuildingLocations.Contains(location)) {
                foreach (var buildingKvp in missionDataManager.Buildings) {
                    if (buildingKvp.Value.Location == location) {
                        buildingKvp.Value.ChangeIsOnPlayerSide(true);
                        return true;
                    }
                }   
            }

            return false;
        }
    }
}
