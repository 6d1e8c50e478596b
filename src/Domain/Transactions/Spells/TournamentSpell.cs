/*
 * Reads a range and a combine percent from the spell settings and, when the percent is positive,
 * asks the target camp to unite within that range. In every case the spell reports success.
 */
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using System.Globalization;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class TournamentSpell: BaseTransaction
    {
        private const string CombinePercentSettingsKey = "CombinePercent";

        private readonly SpellModel _spellModel;
        private readonly Camp _camp;

        public TournamentSpell(SpellModel spellModel, Camp spellTarget)
        {
            _spellModel = spellModel;
            _camp = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var range = int.Parse(_spellModel.Settings["Range"]);
            // The percent is parsed with the invariant culture, so the settings use a dot decimal
            // separator in any locale. Zero or a negative value turns the spell into a no-op.
            var combinePercent = float.Parse(_spellModel.Settings[CombinePercentSettingsKey], CultureInfo.InvariantCulture);

            if (combinePercent > 0)
            {
                _camp.Union(range, combinePercent);
            }

            return true;
        }
    }
}
