/*
 * Replaces a village with the mission's main faction building at the village's location. The
 * village is removed from the village service immediately. Then, depending on the building type,
 * either a castle part plus its closing transaction or a regular building transaction is queued.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Buildings;
using Orx.Core.Domain.Transactions.Castles;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Villages
{
    public class ConvertVillageToMainBuildingTransaction : BaseTransaction
    {
        private readonly Village _village;

        public ConvertVillageToMainBuildingTransaction(Village village)
        {
            _village = village;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Removal happens at once, before the queued building transactions run.
            context.VillageService.RemoveVillage(_village);

            var tileBuildingModel = context.MissionDataManager.MainFactionBuildingTileBuildingModel;
            var buildingModel = tileBuildingModel.GetBuildingModel(context.GameDataManager);
            switch (buildingModel.Type) {
                case BuildingType.Castle:
                    // The building is always placed with Rotation0, since a village has no tile
                    // rotation to inherit.
                    var addCastlePartTransaction = new AddCastlePartTransaction(tileBuildingModel, Rotation.Rotation0, _village.Location);
                    var addCastlePartTransactions = new List<AddCastlePartTransaction>() { addCastlePartTransaction};
                    transactionsQueue.Enqueue(addCastlePartTransaction);
                    // The close step gets a one-element list and is queued right after its part.
                    transactionsQueue.Enqueue(new CloseCastlesTransaction(addCastlePartTransactions, _village.Location));
                    break;
                default:
                    var building = new TileBuilding(tileBuildingModel, Rotation.Rotation0);
                    // Unlike buildings placed from tiles, the village's Element is passed through
                    // to the new building.
                    transactionsQueue.Enqueue(new AddBuildingTransaction(building, _village.Location, _village.Element, false, false));
                    break;
            }

            return true;
        }
    }
}
