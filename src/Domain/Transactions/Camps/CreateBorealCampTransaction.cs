/*
 * Builds a boreal camp on a tile building, using the unit code held by the building's plugin. It
 * registers the camp and its unit in the warrior service under the building's location, announces
 * the new camp, and links the camp back to the plugin. It then queues follow-up work: a village
 * conversion for each finished build-camps quest line owned by a village, and a circle-tile
 * transaction for each of the four neighbouring tiles. These follow-ups are enqueued, not run, so
 * they execute after this transaction.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Circles;
using Orx.Core.Domain.Transactions.Villages;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Camps
{
    internal class CreateBorealCampTransaction : BaseTransaction
    {
        private readonly BorealCampPlugin _borealCampPlugin;
        private readonly ITileBuilding _building;

        public CreateBorealCampTransaction(BorealCampPlugin borealCampPlugin, ITileBuilding building)
        {
            _borealCampPlugin = borealCampPlugin;
            _building = building;
        }

        protected override bool TryProcessInner(
            IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var borealUnitModel = context.GameDataManager.Warriors.GetItem(_borealCampPlugin.UnitCode);
            // The unit data combines the game-data warrior model with the mission card recorded in
            // the transaction context.
            var borealUnitData = new BorealUnitData(borealUnitModel, transactionContext.MissionCardPlayed);

            var borealCamp = new BorealCamp(_building, new BorealCampData(borealUnitData), context.UnitFactory, context.AreaEffectObserver);

            // BorealUnits is a Dictionary, so Add throws if this location already holds a boreal
            // unit.
            context.WarriorService.BorealUnits.Add(_building.Location, borealCamp.Unit);
            context.WarriorService.BorealCamps.Add(_building.Location, borealCamp);

            context.MissionMessenger.CampAdded(borealCamp);
            
            // The plugin keeps a reference to the camp it produced.
            _borealCampPlugin.Camp = borealCamp;

            ProcessQuests(transactionsQueue, context.QuestObserver.BuildCampsQuests);

            AddCircles(transactionsQueue, borealCamp.Unit);

            return true;
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<BuildCampsQuest> quests)
        {
            // The quest count is read once before the loop, so quests added to the list during the
            // loop are not visited.
            for (int i = quests.Count, j = 0; j < i; j++)
            {
                var quest = quests[j];
                quest.OnMissionCampAdded();
                
                // Each quest whose line is finished and whose owner is a Village queues its own
                // conversion transaction.
                if (quest.QuestLine.State == QuestKeeperState.KeeperIsFinished)
                {
                    if (quest.QuestLine.EntityWithQuests is Village village)
                    {
                        transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                    }
                }
            }
        }

        /// <summary>
        /// Queues circle tiles on the four orthogonal neighbours in the order top, bottom, left,
        /// right; no bounds or occupancy check is made here.
        /// </summary>
        private void AddCircles(Queue<ITransaction> transactionsQueue, IBorealUnit borealUnit)
        {
            var location = _building.Location;
            
            var upTile = location.GetTop();
            transactionsQueue.Enqueue(new AddCircleTileTransaction(upTile, borealUnit));

            var lowerTile = location.GetBottom();
            transactionsQueue.Enqueue(new AddCircleTileTransaction(lowerTile, borealUnit));
            
            var leftTile = location.GetLeft();
            transactionsQueue.Enqueue(new AddCircleTileTransaction(leftTile, borealUnit));
            
            var rightTile = location.GetRight();
            transactionsQueue.Enqueue(new AddCircleTileTransaction(rightTile, borealUnit));
        }
    }
}
