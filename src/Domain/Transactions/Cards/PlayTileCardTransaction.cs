/*
 * Splits a tile card into two queued steps. First, AddTileTransactionStep1 places the tile from
 * the card code, rotation, location and preselected card codes. Then PlayCardTransaction plays the
 * card at the same location, and the tile step is dequeued before the card play.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Tiles;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Transactions.Cards
{
    public class PlayTileCardTransaction : BaseTransaction
    {
        private readonly MissionCard _missionCard;
        private readonly Rotation _rotation;
        private readonly Point _location;
        private readonly HashSet<Guid> _preselectedCardCodes;

        public PlayTileCardTransaction(MissionCard missionCard, Rotation rotation, Point location, HashSet<Guid> preselectedCardCodes)
        {
            _missionCard = missionCard;
            _rotation = rotation;
            _location = location;
            _preselectedCardCodes = preselectedCardCodes;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            transactionsQueue.Enqueue(new AddTileTransactionStep1(_missionCard.CardData.Code, _rotation, _location, _preselectedCardCodes));
            // The preselected codes are not passed here, so the card's spells receive no
            // preselection.
            transactionsQueue.Enqueue(new PlayCardTransaction(_missionCard, _location));

            return true;
        }
    }
}
