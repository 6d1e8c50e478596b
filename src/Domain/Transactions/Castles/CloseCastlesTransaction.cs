/*
 * Turns newly completed rings of castle parts into castles, once every castle-part transaction it
 * waits on has finished. For each side set the structure helper reports as newly closed, it builds
 * a Castle from the listed parts, registers it, advances castle-building quests and then checks
 * for merging. Castles that share a tower placeholder with the new one are combined into a single
 * castle that replaces them. A CastleAdded message goes out only when no merge happened; a merge
 * reports CastlesUnited instead.
 */
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Villages;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Castles
{
    public class CloseCastlesTransaction : BaseTransaction
    {
        private readonly List<AddCastlePartTransaction> _addCastlePartTransactions;
        private readonly Point _location;

        public CloseCastlesTransaction(List<AddCastlePartTransaction> addCastlePartTransactions, Point location)
        {
            _addCastlePartTransactions = addCastlePartTransactions;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Returns false with no changes while any add-part transaction is unfinished, since
            // their CastlePart values are read next.
            if (!_addCastlePartTransactions.All(x => x.IsFinished))
            {
                return false;
            }

            TryCloseCastles(_addCastlePartTransactions.Select(x => x.CastlePart), _location, context, messageOutbox,
                transactionsQueue);
            return true;
        }

        private void TryCloseCastles(IEnumerable<CastlePart> newCastleParts, Point point, IContext context, 
            List<IMissionEventArgs> messagePack, Queue<ITransaction> transactionsQueue)
        {
            // ArrayPool may hand back an array longer than 4, so only the first finishedSideCount
            // slots are read. The array goes back to the pool after the loop.
            var finishedSideSetsRented = ArrayPool<HashSet<System.Guid>>.Shared.Rent(4);
            // The part values are copied to an array, so the search works on a snapshot of all
            // registered castle parts.
            var finishedSideCount = StructureHelper.GetNewlyFinishedSideSets(newCastleParts, point, context.MissionDataManager.CastleParts.Values.ToArray(), finishedSideSetsRented);
            for (int sideIndex = 0; sideIndex < finishedSideCount; sideIndex++)
            {
                var finishedSideSet = finishedSideSetsRented[sideIndex];
                var closedCastleParts = new List<CastlePart>();
                foreach (var id in finishedSideSet)
                {
                    var castlePart = context.MissionDataManager.CastleParts[id];
                    closedCastleParts.Add(castlePart);
                }

                var castle = new Castle(closedCastleParts, context.GameDataManager,
                    context.TowerPlaceholderService, context.ObstacleObserver,
                    context.MissionMessenger, context.TargetObserver, context.AreaEffectObserver,
                    context.TickObserver, context.MissionStatisticService, context.GoldService,
                    context.PerkService, context.DamageForwardService, context.ChainHitService,
                    context.ItemService, context.BuffFactory, context.BuffService,
                    context.AntiDecorationObserver, context.RevealObserver, context.NeuroObserver,
                    context.CastleNameService, context.DeathObserver, context.DamageService);
                // The castle is registered before the merge check. When a merge happens, it is
                // then found among the castles being combined and removed with them.
                context.CastleService.Castles.Add(castle.Id, castle);
                
                // Quests are advanced once per closed castle, so closing two castles in one step
                // calls OnMissionCastleAdded twice on each quest.
                ProcessQuests(transactionsQueue, context.QuestObserver.BuildCastlesQuests);

                var unionCastles = TryUnionCastles(castle, context);
                if (!unionCastles)
                {
                    context.MissionMessenger.CastleAdded(castle, messagePack);
                }
            }

            ArrayPool<HashSet<System.Guid>>.Shared.Return(finishedSideSetsRented);
        }

        /// <summary>
        /// Example: if new castle N shares a placeholder with castle A, the ids collect to {N, A},
        /// which is two ids. Both are merged into one new castle, which is added before N and A are
        /// removed. With only {N}, the method returns false and changes nothing.
        /// </summary>
        private bool TryUnionCastles(Castle castle, IContext context)
        {
            var towerPlaceholders = context.TowerPlaceholderService.TowerPlaceholders.Values.Where(x => x.CastleIds.Contains(castle.Id));
            var castleIds = towerPlaceholders.SelectMany(x => x.CastleIds).Distinct().ToArray();
            var needUnion = castleIds.Length > 1;
            if (!needUnion)
            {
                return false;
            }

            var unionCastles = context.CastleService.Castles.Where(x => castleIds.Contains(x.Key)).Select(x => x.Value).ToList();
            var resultCastle = new Castle(unionCastles, castle, context.GameDataManager,
                context.TowerPlaceholderService, context.ObstacleObserver,
                context.MissionMessenger, context.AreaEffectObserver, context.TargetObserver,
                context.TickObserver, context.MissionStatisticService, context.GoldService,
                context.PerkService, context.DamageForwardService, context.ChainHitService,
                context.ItemService, context.BuffFactory, context.BuffService,
                context.AntiDecorationObserver, context.RevealObserver, context.NeuroObserver,
                context.CastleNameService, context.DeathObserver, context.DamageService);
            context.CastleService.Castles.Add(resultCastle.Id, resultCastle);
            context.MissionMessenger.CastlesUnited(resultCastle, castleIds);

            foreach (var oldCastles in unionCastles)
            {
                context.CastleService.Castles.Remove(oldCastles.Id);
            }

            return true;
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<BuildCastlesQuest> quests)
        {
            var questsCount = quests.Count;
            for (int i = 0; i < questsCount; i++)
            {
                var quest = quests[i];
                quest.OnMissionCastleAdded();
                // A finished quest line whose owner is a village queues that village's conversion
                // to a main building. Other owners get no follow-up here.
                if (quest.QuestLine.State == QuestKeeperState.KeeperIsFinished)
                {
                    if (quest.QuestLine.EntityWithQuests is Village village)
                    {
                        var transaction = new ConvertVillageToMainBuildingTransaction(village);
                        transactionsQueue.Enqueue(transaction);
                    }
                }
            }
        }
    }
}
