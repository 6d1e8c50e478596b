/*
 * Marks a wave defeated once all its parts are defeated. It then notifies every defeat-waves
 * quest, queues a main-building conversion for each village whose quest line just finished, and
 * reports the defeat through the messenger.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Villages;
using System.Collections.Generic;
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Transactions.Waves
{
    public class TryDefeatWaveTransaction : BaseTransaction
    {
        private readonly Wave _wave;

        public TryDefeatWaveTransaction(Wave wave)
        {
            _wave = wave;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Already-defeated waves return early, so quests and the message fire only once per
            // wave.
            if (_wave.IsDefeated) {
                return true;
            }

            // If some part still stands, this is a success with no change and no waiting. A later
            // call has to re-check.
            if (!AllWavePartsDefeated()) {
                return true;
            }

            // The flag is set before the quests run, so a repeated call during processing sees the
            // wave as done.
            _wave.IsDefeated = true;
            ProcessQuests(transactionsQueue, context.QuestObserver.DefeatWavesQuests);

            context.MissionMessenger.WaveDefeated(_wave);

            return true;
        }

        /// <summary>
        /// Stops at the first undefeated part. A wave with no parts counts as defeated.
        /// </summary>
        private bool AllWavePartsDefeated()
        {
            var allWavePartsDefeated = true;
            for (int i = 0, count = _wave.Parts.Count; i < count; i++) {
                var wavePart = _wave.Parts[i];
                if (wavePart.IsDefeated) {
                    continue;
                }

                allWavePartsDefeated = false;
                break;
            }

            return allWavePartsDefeated;
        }

        /// <summary>
        /// Every quest in the list gets OnWaveDefeated, not just one. Conversion is queued only
        /// when the quest line's state is KeeperIsFinished and its entity is a Village.
        /// </summary>
        private static void ProcessQuests(Queue<ITransaction> transactionsQueue, List<Quests.DefeatWavesQuest> quests)
        {
            for (int i = 0, count = quests.Count; i < count; i++) {
                var quest = quests[i];
                quest.OnWaveDefeated();
                if (quest.QuestLine.State != QuestKeeperState.KeeperIsFinished) {
                    continue;
                }

                if (quest.QuestLine.EntityWithQuests is Village village) {
                    transactionsQueue.Enqueue(new ConvertVillageToMainBuildingTransaction(village));
                }
            }
        }
    }
}
