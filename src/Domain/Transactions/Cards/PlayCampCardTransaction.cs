/*
 * Resolves a camp card at a location. If a camp already stands there, the card's spawn count is
 * stacked onto it; otherwise the location is reserved and a camp creation is queued.
 * PlayCardTransaction is queued afterwards in every case, so the card's spells and quest updates
 * still run even when the reservation fails and no camp is made.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Camps;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Cards
{
    public class PlayCampCardTransaction : BaseTransaction
    {
        private readonly MissionCard _missionCard;
        private readonly Point _location;

        public PlayCampCardTransaction(MissionCard missionCard, Point location)
        {
            _missionCard = missionCard;
            _location = location;
        }

        protected override bool TryProcessInner(
            IContext context, 
            ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, 
            List<IMissionEventArgs> messageOutbox)
        {
            var warriorCamp = context.WarriorService.GetCampByLocation(_location);

            if (warriorCamp != null)
            {
                transactionsQueue.Enqueue(new StackCampTransaction(warriorCamp, _missionCard.CardData.SpawnObjectCount));
            }
            else
            {
                // The reservation made here is released by CreateCampTransaction just before it
                // builds the camp.
                if (context.WarriorService.TryReserveLocationForCamp(_location))
                {
                    var createCampTransaction = new CreateCampTransaction(
                        _location, 
                        _missionCard.CardData.SpawnObjectCampData, 
                        _missionCard.CardData.SpawnObjectCount);
                    
                    transactionsQueue.Enqueue(createCampTransaction);
                }
            }

            // It is queued after the camp transaction, so the camp step runs before the card's
            // spells are queued.
            transactionsQueue.Enqueue(new PlayCardTransaction(_missionCard, _location));

            return true;
        }
    }
}
