/*
 * Adds warriors to an existing camp, then notifies build-camps quests that a camp was stacked.
 * Each finished quest line owned by a village queues a conversion of that village.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Villages;

namespace Orx.Core.Domain.Transactions.Camps
{
    internal class StackCampTransaction : BaseTransaction
    {
        private readonly IWarriorCamp _camp;
        private readonly int _count;

        public StackCampTransaction(ICamp camp, int count)
        {
            _count = count;
            // The direct cast throws InvalidCastException at construction if the camp is not an
            // IWarriorCamp.
            _camp = (IWarriorCamp) camp;
        }
        
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            _camp.AddWarriors(_count);
            ProcessQuests(transactionsQueue, context.QuestObserver.BuildCampsQuests);

            return true;
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<BuildCampsQuest> quests)
        {
            // The count is read once, so quests added during the loop are skipped; OnCampStacked
            // is the stacking counterpart of OnMissionCampAdded.
            for (int i = quests.Count, j = 0; j < i; j++)
            {
                var quest = quests[j];
                quest.OnCampStacked();
                
                if (quest.QuestLine.State == QuestKeeperState.KeeperIsFinished)
                {
                    if (quest.QuestLine.EntityWithQuests is Village village)
                    {
                        transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                    }
                }
            }
        }
    }
}
