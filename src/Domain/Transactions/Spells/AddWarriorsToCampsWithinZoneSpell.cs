/*
 * Finds the influence zone at the cast location and gives every camp whose location lies inside
 * that zone the configured number of extra warriors. The zone is used as a collection of points
 * tested with Contains. If no zone exists there, or the zone is empty, the spell does nothing but
 * still succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class AddWarriorsToCampsWithinZoneSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point _location;

        public AddWarriorsToCampsWithinZoneSpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var zone = context.MissionDataManager.InfluenceZones.GetZoneByLocation(_location);

            // This is parsed before the zone check, so a malformed "SummonCount" throws even when
            // no zone is found.
            var summonCount = int.Parse(_spellModel.Settings["SummonCount"]);

            if (zone == null || zone.Count <= 0) return true;

            foreach (var camp in context.MissionDataManager.Camps)
            {
                // With SummonCount = 3 and two camps inside the zone, AddWarrior is called six
                // times. A count of 0 or less adds no warriors.
                if (zone.Contains(camp.Value.Location))
                    for (var index = 0; index < summonCount; index++)
                        camp.Value.AddWarrior(null);
            }

            return true;
        }
    }
}
