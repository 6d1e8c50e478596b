/*
 * Works out a wave delay from the target road's length when the spell is constructed. When run, it
 * queues a wave-time change equal to the negative of that delay.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Waves;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class DelayWaveOnRoadLenght : BaseTransaction
    {
        private readonly int _waveDelay;

        public DelayWaveOnRoadLenght(SpellModel spellModel, IEntity spellTarget)
        {
            // Non-road targets are rejected in the constructor, before the transaction can ever be
            // queued.
            if (spellTarget is not Road road)
                throw new NotSupportedException($"Spell {GetType().Name} requires ROAD as target!");

            var multiplier = float.Parse(spellModel.Settings["Multiplier"], System.Globalization.CultureInfo.InvariantCulture);

            // All road parts are counted whatever their state, and the result is rounded up: 7
            // parts at 0.5 give ceil(3.5) = 4. The value is fixed at this point, so later changes
            // to the road do not affect it.
            _waveDelay = (int)Math.Ceiling(road.RoadParts.Count * multiplier);
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            transactionsQueue.Enqueue(new ChangeTimeWaveServiceTransaction(-_waveDelay));

            return true;
        }
    }
}
