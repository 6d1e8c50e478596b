/*
 * Performs a redraw through the redraw service, which reports a time in milliseconds, and queues a
 * wave-time change with that value. It then advances redraw quests, queueing a conversion for each
 * finished quest line owned by a village.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Quests;
using Orx.Core.Domain.Transactions.Villages;
using Orx.Core.Domain.Transactions.Waves;

namespace Orx.Core.Domain.Transactions.Cards
{
    public class RedrawTransaction : BaseTransaction
    {
        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            context.RedrawService.Redraw(out var timeInMs);
            // The wave-time change is queued, not applied, so it runs after this transaction.
            transactionsQueue.Enqueue(new ChangeTimeWaveServiceTransaction(timeInMs));
            
            ProcessQuests(transactionsQueue, context.QuestObserver.MakeRedrawsQuests);

            return true;
        }

        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<MakeRedrawsQuest> quests)
        {
            // The quest count is read once, so quests added during the loop are not visited.
            for (int i = quests.Count, j = 0; j < i; j++)
            {
                var quest = quests[j];
                quest.OnMissionRedraw();
                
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
