/*
 * Deals true damage to every orx target, equal to a percentage of that target's current health and
 * rounded up. Targets are gathered into an array rented from the shared ArrayPool, sized by the
 * observer's orx count, and the array goes back to the pool after the loop.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class DamageAllOrxSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public DamageAllOrxSpell(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var damagePercentFromCurrentHealth =
                int.Parse(_spellModel.Settings["DamagePercentFromCurrentHealth"]);

            // Rent may return a larger array than requested, so only the first foundedTargets
            // entries are read.
            var targetsArray = ArrayPool<IAttackTarget>.Shared.Rent(context.TargetObserver.OrxCount);
            var foundedTargets = context.TargetObserver.GetAllOrxTargets(targetsArray);

            for (var i = 0; i < foundedTargets; i++)
            {
                var target = targetsArray[i];
                var currentHealth = target.CurrentHealth;
                // For example, 25% of 10 health gives ceil(2.5) = 3. Any target with health above
                // zero loses at least 1 when the percentage is positive.
                var damagePercentage = (int)Math.Ceiling(currentHealth * (damagePercentFromCurrentHealth / (float)100));
                var damageInfo = new TrueDamageInfo(damagePercentage);
                target.Damage(damageInfo);
            }

            ArrayPool<IAttackTarget>.Shared.Return(targetsArray);
            return true;
        }
    }
}
