/*
 * Counts buildings that carry the tag from "BuildingTag". If there is at least one, it queues a
 * gold generator at the cast location worth that count times "GoldPerBuilding".
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class CheeseDairySpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point _location;

        public CheeseDairySpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // Both settings are read before counting, so a bad "GoldPerBuilding" throws even when
            // no building matches.
            var taggedBuildingCount = 0;

            var buildingTagToCount = _spellModel.Settings["BuildingTag"];
            var bonusGoldPerBuilding = int.Parse(_spellModel.Settings["GoldPerBuilding"]);

            foreach (var building in context.MissionDataManager.Buildings.Values)
            {
                if (building.Tags.Contains(buildingTagToCount)) taggedBuildingCount++;
            }

            // When no building is tagged, no generator is queued at all, rather than one worth
            // zero gold.
            if (taggedBuildingCount <= 0)
                return true;

            // For example, 4 tagged buildings at 3 gold each queue a generator worth 12.
            var bonusGold = taggedBuildingCount * bonusGoldPerBuilding;

            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(bonusGold, _location));

            return true;
        }
    }
}
