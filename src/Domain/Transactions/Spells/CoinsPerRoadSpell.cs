/*
 * Queues a gold generator at the cast location whose amount grows with the number of alive parts
 * on a road. The road is the spell target when one is given. Otherwise it is the first road whose
 * locations include the cast location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Gold;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class CoinsPerRoadSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly IEntity _spellTarget;
        private readonly Point _location;

        public CoinsPerRoadSpell(SpellModel spellModel, IEntity spellTarget, Point location)
        {
            _spellModel = spellModel;
            _spellTarget = spellTarget;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            // A non-road target makes the cast throw InvalidCastException. With no target, First
            // throws when no road covers the location.
            var road = (Road)_spellTarget ?? context
                .MissionDataManager
                .Roads
                .First(x => x.Value.Locations.Contains(_location))
                .Value;

            var numberOfRoadParts = road
                .RoadParts
                .Count(x => x.CurrentBuildingState == BuildingState.Alive);

            // Parsing uses the invariant culture, so a value such as "1.5" reads the same under
            // every machine locale.
            var coinMultiplier = float.Parse(_spellModel.Settings["CoinMultiplier"], System.Globalization.CultureInfo.InvariantCulture);

            // The result is rounded up: 5 alive parts at 0.5 give ceil(2.5) = 3 gold.
            var tagBonusGoldToCount = (int)Math.Ceiling(numberOfRoadParts * coinMultiplier);
            transactionsQueue.Enqueue(new CreateGoldGeneratorTransaction(tagBonusGoldToCount, _location));

            return true;
        }
    }
}
