/*
 * Adds a configured number of waves to the mission through the wave service, after rejecting any
 * count below one.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    internal class AddOrxWavesToMission : BaseTransaction
    {
        private readonly SpellModel _spellModel;

        public AddOrxWavesToMission(SpellModel spellModel)
        {
            _spellModel = spellModel;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var wavesToAdd = int.Parse(_spellModel.Settings["WavesToAdd"]);

            // A zero or negative "WavesToAdd", for example 0, throws ArgumentOutOfRangeException
            // before AddWaves runs. A value of 1 or more is passed through unchanged.
            if (wavesToAdd < 1)
                throw new ArgumentOutOfRangeException($"Can't add less than 1 wave. Trying to add: {wavesToAdd} waves.");

            context.WaveService.AddWaves(wavesToAdd);
            return true;
        }
    }
}
