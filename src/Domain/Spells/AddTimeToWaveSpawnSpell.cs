/*
 * Queues a change to the wave spawn timer by the spell's flat AddFlat amount as a
 * ChangeTimeWaveServiceTransaction instead of touching the wave service itself, so the change runs
 * when the transaction queue reaches it.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Waves;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Spells
{
  public class AddTimeToWaveSpawnSpell : BaseTransaction
  {
    private readonly SpellModel _spellModel;

    public AddTimeToWaveSpawnSpell(SpellModel spellModel)
    {
      _spellModel = spellModel;
    }

    protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
      Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
    {
      // A spell model without AddFlat is treated as a data error and throws rather than queuing
      // anything.
      if (!_spellModel.AddFlat.HasValue)
        throw new ApplicationException(
          $"Spell with Code {_spellModel.Code} is MISSING \"AddFlat\" value!");

      transactionsQueue.Enqueue(new ChangeTimeWaveServiceTransaction((int) _spellModel.AddFlat.Value));

      return true;
    }
  }
}
