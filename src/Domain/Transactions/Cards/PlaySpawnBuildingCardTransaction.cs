/*
 * Splits a spawn-building card play into two queued steps, adding the building and then playing
 * the card, both at the same location. Nothing is placed directly here.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Buildings;

namespace Orx.Core.Domain.Transactions.Cards
{
    /// <summary>
    /// Queues the building before the card play so the card is played after its building has been
    /// added.
    /// </summary>
    public class PlaySpawnBuildingCardTransaction : BaseTransaction
    {
        private readonly MissionCard _missionCard;
        private readonly TileBuilding _tileBuilding;
        private readonly Point _location;

        public PlaySpawnBuildingCardTransaction(MissionCard missionCard, TileBuilding tileBuilding, Point location)
        {
            _missionCard = missionCard;
            _tileBuilding = tileBuilding;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // The building is added with no element and is neither hidden nor neutral, since only
            // the tile and location are passed.
            var addBuildingTransaction = new AddBuildingTransaction(_tileBuilding, _location);
            transactionsQueue.Enqueue(addBuildingTransaction);
            // Because this is queued second, the card play is processed after the building step.
            var playCardTransaction = new PlayCardTransaction(_missionCard, _location);
            transactionsQueue.Enqueue(playCardTransaction);
            return true;
        }
    }
}
