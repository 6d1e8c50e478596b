/*
 * Spell transaction that steals each preselected card through the player deck service and then
 * queues a gold generator at the map centre. The amount is a fixed bonus plus a per-road bonus
 * from the spell's settings. GetGrantedGold and GetRoadCardsInHand are static and read only the
 * spell model and the mission data, so they can be called without an instance.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AboveTheLawSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly HashSet<Guid> _preselectedCards;

        public AboveTheLawSpell(SpellModel spellModel, HashSet<Guid> preselectedCards)
        {
            _spellModel = spellModel;
            _preselectedCards = preselectedCards;
        }

        /// <summary>
        /// Both settings go through int.Parse, so a missing key or a non-integer value throws.
        /// Example: GuaranteedGold 10, GoldPerRoad 3 and 4 locations with a road part gives 10 + 4
        /// * 3 = 22.
        /// </summary>
        public static int GetGrantedGold(SpellModel spellModel, IMissionDataManager missionDataManager) {
            var goldForNothing = int.Parse(spellModel.Settings["GuaranteedGold"]);
            var goldPerRoad = int.Parse(spellModel.Settings["GoldPerRoad"]);
            return goldForNothing + missionDataManager.RoadParts.LocationsWithRoadPart.Count * goldPerRoad;
        }

        /// <summary>
        /// An iterator, so the hand is read when the result is enumerated, not when the method is
        /// called. Cards come back in hand order.
        /// </summary>
        public static IEnumerable<Guid> GetRoadCardsInHand(IMissionDataManager missionDataManager)
        {
            foreach (var missionCardId in missionDataManager.HandCards) {
                var missionCard = missionDataManager.MissionCards[missionCardId];
                if (missionCard.CardData.HasRoads) {
                    yield return missionCardId;
                }
            }
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Every preselected card is stolen before the gold is computed. An empty set goes
            // straight to the gold.
            foreach (var preselectedCardGuid in _preselectedCards) {
                context.PlayerDeckService.StealCard(preselectedCardGuid);
            }

            var grantedGold = GetGrantedGold(_spellModel, context.MissionDataManager);
            // No gold is added here. A CreateGoldGeneratorTransaction is queued and runs later
            // from the transaction queue.
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(grantedGold, Common.Point.Center, null));

            return true;
        }
    }
}
