/*
 * Builds a nomad land from a set of structure ids, adds it to the nomad land service, and links to
 * it every orphan holiday empower plugin whose location lies inside the new land. It then advances
 * the close-nomad-lands quests and announces the new land through the mission messenger. A quest
 * line that finishes here causes a village conversion transaction to be queued, so that conversion
 * runs after this transaction. The transaction always reports success.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Villages;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.NomadLands
{
    public class AddNomadLandTransaction: BaseTransaction
    {
        /// <summary>
        /// The set passed to the constructor is stored by reference and handed directly to the
        /// NomadLand constructor.
        /// </summary>
        private readonly HashSet<Guid> _structureSet;

        public AddNomadLandTransaction(HashSet<Guid> structureSet)
        {
            _structureSet = structureSet;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var nomadLandService = context.NomadLandService;
            var nomadLand = new NomadLand(_structureSet, nomadLandService.NomadLandParts, nomadLandService.Fences);
            nomadLandService.NomadLands.Add(nomadLand);

            var count = nomadLandService.OrphanHolidayEmpowerPlugins.Count;
            for (var i = 0; i < count; i++)
            {
                var plugin = nomadLandService.OrphanHolidayEmpowerPlugins[i];
                // A plugin is linked only when its location is one of the new land's locations;
                // unmatched plugins keep waiting for a later land.
                if (nomadLand.Locations.Contains(plugin.Location))
                {
                    plugin.SetNomadLand(nomadLand);
                }
            }

            // Quests run after the land is added to the service, so any quest logic that inspects
            // the service's lands already sees this one.
            ProcessQuests(transactionsQueue, context.QuestObserver.CloseNomadLandsQuests);

            context.MissionMessenger.Invoke(new NomadLandAddedEventArgs(nomadLand));

            return true;
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<CloseNomadLandsQuest> quests)
        {
            var count = quests.Count;
            for (var i = 0; i < count; i++)
            {
                var quest = quests[i];
                quest.OnNomadLandAdded();

                // Each quest is notified first, and its state is checked right after; only a
                // finished line owned by a Village queues a conversion, and any other owner is
                // ignored.
                if (quest.QuestLine.State == Enums.QuestKeeperState.KeeperIsFinished && quest.QuestLine.EntityWithQuests is Village village)
                {
                    transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                }
            }
        }
    }
}
