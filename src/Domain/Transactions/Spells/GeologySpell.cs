/*
 * Grants the world a bank capacity perk whose size grows with how far the cast point lies from the
 * map center. The distance is scaled by a multiplier from the settings and rounded up to a whole
 * number. That number is wrapped in a perk built from the "AddGoldCapacity" template, and
 * processing always succeeds.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class GeologySpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Point _location;

        public GeologySpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Parsing with the invariant culture makes a value such as "1.5" read the same
            // whatever the current locale.
            var capacityPerDistanceMultiplier = float.Parse(_spellModel.Settings["CapacityPerDistanceMultiplier"], System.Globalization.CultureInfo.InvariantCulture);
            var distanceFromCenter = Point.Distance(Point.Center, _location);
            // The bonus is rounded up. Distance 4 with a multiplier of 1.3 gives 5.2, so the bonus
            // is 6, and a cast at the center itself gives 0.
            var balanceCapacityBonus = (int)Math.Ceiling(distanceFromCenter * capacityPerDistanceMultiplier);
            var addGoldCapacityPerkTemplateModel = GameDataManager.Instance.PerkTemplates.GetItem("AddGoldCapacity");
            var perk = new Perk(addGoldCapacityPerkTemplateModel, AttributeEnum.BankCapacity,
                balanceCapacityBonus, null);
            context.MissionDataManager.World.AddPerk(perk);
            return true;
        }
    }
}
