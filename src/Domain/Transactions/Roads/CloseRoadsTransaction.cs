/*
 * Waits until a batch of AddRoadPartTransactions has finished and then finds the roads that the
 * new parts have closed. For each closed road it creates a Road, queues a gold generator whose
 * amount equals the road's part count, and advances the build-roads quests. While any part
 * transaction is unfinished, it returns false and changes nothing.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Gold;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Transactions.Roads
{
    public class CloseRoadsTransaction: BaseTransaction
    {
        private readonly List<AddRoadPartTransaction> _addRoadPartTransactions;
        private readonly Point _location;

        public CloseRoadsTransaction(List<AddRoadPartTransaction> addRoadPartTransactions, Point location)
        {
            _addRoadPartTransactions = addRoadPartTransactions;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // This guard is required because RoadPart is null on any part transaction that has not
            // run yet.
            if (!_addRoadPartTransactions.All(x => x.IsFinished))
            {
                return false;
            }

            TryClosedRoads(context, _addRoadPartTransactions.Select(x => x.RoadPart), _location, transactionsQueue);

            return true;
        }

        private void TryClosedRoads(IContext context, IEnumerable<RoadPart> newRoadParts, Point point, Queue<ITransaction> transactionsQueue)
        {
            // A rented array can be longer than four, so only the first count entries filled by
            // GetNewlyFinishedSideSets are valid; later slots may hold stale sets from earlier
            // renters.
            var sidesSets = ArrayPool<HashSet<Guid>>.Shared.Rent(4);

            var count = StructureHelper.GetNewlyFinishedSideSets(newRoadParts, point, context.MissionDataManager.RoadParts.Values, sidesSets);

            for (var i = 0; i < count; i++)
            {
                CreateRoad(context, point, sidesSets[i], transactionsQueue);
            }

            ArrayPool<HashSet<Guid>>.Shared.Return(sidesSets);
        }

        private static void CreateRoad(IContext context, Point point, HashSet<Guid> roadIds, Queue<ITransaction> transactionsQueue)
        {
            // Each id is looked up with the dictionary indexer, so every id in the set must
            // already exist in the mission's road parts.
            var roads = new List<RoadPart>();

            foreach (var id in roadIds)
            {
                var roadPart = context.MissionDataManager.RoadParts[id];
                roads.Add(roadPart);
            }

            var road = new Road(roads, context.AreaEffectObserver, context.PerkService);
            context.MissionDataManager.Roads.Add(road.Id, road);
            context.MissionMessenger.RoadAdded(road);

            var goldAmount = road.RoadParts.Count;
            // The gold amount counts parts, while locations are de-duplicated. For example, three
            // parts where two share a tile give an amount of 3 and two locations.
            var locations = road.RoadParts.Select(x => x.Location).Distinct().ToArray();
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldAmount, point, locations));
            // Quests are processed once for each closed road, so closing two roads at once
            // notifies every quest twice.
            ProcessQuests(transactionsQueue, context.QuestObserver.BuildRoadsQuests);
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<BuildRoadsQuest> quests)
        {
            var count = quests.Count;
            for (var i = 0; i < count; i++)
            {
                var quest = quests[i];
                quest.OnMissionRoadAdded();

                // A quest line that finishes and is owned by a Village queues that village's
                // conversion; any other owner is ignored.
                if (quest.QuestLine.State == Enums.QuestKeeperState.KeeperIsFinished && quest.QuestLine.EntityWithQuests is Village village)
                {
                    transactionsQueue.Enqueue(new Villages.ConvertVillageToMainBuildingTransaction(village));
                }
            }
        }
    }
}
