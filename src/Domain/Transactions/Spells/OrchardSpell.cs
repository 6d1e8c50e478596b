/*
 * Queues a gold generator at the cast point worth a base amount plus a bonus for every building
 * tagged "Orchard" inside a square zone around that point. The zone size and both amounts come
 * from the spell settings, and processing always succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class OrchardSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point _location;

        public OrchardSpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var goldOnConstruct = int.Parse(_spellModel.Settings["GoldOnConstruct"]);
            var zoneRange = int.Parse(_spellModel.Settings["ZoneRange"]);
            var goldPerOrchard = int.Parse(_spellModel.Settings["GoldPerOrchard"]);
            
            // Membership in this range is checked with LINQ Contains, which scans it once per
            // building.
            var locationArray = _location.GetSquareRange(zoneRange, true);
            var orchards = 0;
            foreach (var building in context.MissionDataManager.Buildings.Values)
            {
                // Only a building's own location counts, so one building adds at most one orchard.
                if (building.Tags.Contains("Orchard") && locationArray.Contains(building.Location))
                {
                    orchards++;
                }
            }

            // For example, a base of 10, 5 per orchard and 3 orchards in range give 25. With no
            // orchards, the base alone is paid.
            var goldToGive = goldOnConstruct + (goldPerOrchard * orchards);
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(goldToGive, _location));
            return true;
        }
    }
}
