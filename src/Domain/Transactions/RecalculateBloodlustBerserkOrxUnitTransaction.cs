/*
 * Transaction that turns a berserk unit's dead targets into bloodlust. It counts the tracked
 * targets that appear in this tick's dead set and drops them from tracking. It then rebuilds a
 * single bloodlust perk from the unit's cumulative kill count. A unit left with no tracked targets
 * is removed from the tick observer's active berserk collection. It always reports success.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units;
using System;
using System.Collections.Generic;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Transactions
{
  public class RecalculateBloodlustBerserkOrxUnitTransaction : BaseTransaction
  {
    private readonly BerserkOrxUnit _entity;
    public RecalculateBloodlustBerserkOrxUnitTransaction(BerserkOrxUnit entity)
    {
      _entity = entity;
    }

    protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
      List<IMissionEventArgs> messageOutbox)
    {
      int killCount;
      // The temporary set comes from a pool and is returned when the using block exits, so it must
      // not be used after it.
      using (PooledObject<HashSet<Guid>> _ = HashSetPool<Guid>.Get(out var removedTargets))
      {
        foreach (var attackedTargetId in _entity.AttackedTargets)
        {
          if (context.DeathObserver.DeadPerTickIds.Contains(attackedTargetId))
            removedTargets.Add(attackedTargetId);
        }
        killCount = removedTargets.Count;
        // Dead targets are removed after the loop, because removing from AttackedTargets while
        // enumerating it would break the enumeration.
        _entity.AttackedTargets.ExceptWith(removedTargets);
      }
      if (killCount > 0)
        AddBloodlust(killCount, context.OrxService.BloodlastPerkTemplate);
      if (_entity.AttackedTargets.Count < 1)
        context.TickObserver.ActiveBerserkOrxUnitCollection.Remove(_entity);
      return true;
    }

    private void AddBloodlust(int killCount, GameData.Models.PerkTemplateModel bloodlastPerkTemplate)
    {
      _entity.KillCount += killCount;
      // The perk scales with the running total, e.g. 2 kills and then 3 more give a perk for 5.
      var bloodlust = PerkHelper.GetAttributeMultipliedPerk(bloodlastPerkTemplate, _entity.KillCount);

      // The previous bloodlust perk is replaced rather than stacked, so only one is ever added by
      // this method.
      if (_entity.CurrentBloodlastPerk != null)
        _entity.ReplacePerk(_entity.CurrentBloodlastPerk, bloodlust);
      else
        _entity.AddPerk(bloodlust);
      _entity.CurrentBloodlastPerk = bloodlust;
    }

  }
}
