/*
 * Fully heals every unit in the mission's Orx collection that carries the tag from the spell's
 * "Tag" setting. Units without the tag are untouched, and processing always succeeds.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class FullHealOrxSpell : BaseTransaction
    {
        private readonly string _tag;
        
        public FullHealOrxSpell(SpellModel spellModel)
        {
            // The tag is read once at construction, so a missing key throws when the spell is
            // created rather than when it runs.
            _tag = spellModel.Settings["Tag"];
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            foreach (var orxUnit in context.MissionDataManager.Orx.Values)
            {
                var targetTagCount = orxUnit.Tags.Length;
                for (var i = 0; i < targetTagCount; i++)
                {
                    if (orxUnit.Tags[i] == _tag)
                    {
                        orxUnit.FullHeal();
                        // Stopping at the first match heals a unit once, even if the tag appears
                        // more than once in its tags.
                        break;
                    }
                }
            }
            return true;
        }
    }
}
