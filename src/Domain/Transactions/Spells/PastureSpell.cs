/*
 * Pays gold for empty ground. It counts the points in a square zone around the cast point that
 * have no entry in the mission's tiles. It then queues one gold generator at the cast point worth
 * that count times the "GoldPerFreeTile" setting.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class PastureSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point _location;

        public PastureSpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var zoneRange = int.Parse(_spellModel.Settings["ZoneRange"]);
            var goldPerFreeTile = int.Parse(_spellModel.Settings["GoldPerFreeTile"]);
            var locationArray = _location.GetSquareRange(zoneRange, true);
            var freeTiles = 0;
            foreach (var point in locationArray)
            {
                // A point is free when the tile dictionary has no key for it.
                if (!context.MissionDataManager.Tiles.Keys.Contains(point))
                {
                    freeTiles++;
                }
            }

            // For example, a zone of 9 points with 4 occupied leaves 5 free, which pays 15 at 3
            // gold each. A fully occupied zone still queues a generator worth 0.
            var goldToGive = goldPerFreeTile * freeTiles;
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldToGive, _location));
            return true;
        }
    }
}
