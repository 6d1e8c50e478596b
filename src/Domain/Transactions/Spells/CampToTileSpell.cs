/*
 * Replaces the target camp with a tile. It asks the camp to destroy itself, then queues a
 * tile-adding transaction for the code in "TileCode" at the camp's location with Rotation0.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Tiles;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class CampToTileSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly IWarriorCamp _targetCamp;

        public CampToTileSpell(SpellModel spellModel, IWarriorCamp targetCamp)
        {
            _spellModel = spellModel;
            _targetCamp = targetCamp;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var tileCode = _spellModel.Settings["TileCode"];

            // Destruction is only requested here. The tile is not placed directly: it goes onto
            // the queue as AddTileTransactionStep1 and runs as a separate, later transaction.
            _targetCamp.RequestDestroy();

            transactionsQueue.Enqueue(
                new AddTileTransactionStep1(tileCode, Rotation.Rotation0, _targetCamp.Location));

            return true;
        }
    }
}
