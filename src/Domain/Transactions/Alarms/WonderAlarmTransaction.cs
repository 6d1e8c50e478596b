/*
 * Alarms the boreal units nearest a wonder's position, with no contract filter. Druids are
 * postponed for monster and monster-lair wonders, and the pass stops once the wonder's
 * participants reach its limit.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Transactions.Alarms
{
    public class WonderAlarmTransaction : BaseAlarmTransaction
    {
        private readonly IWonder _wonder;

        public WonderAlarmTransaction(IWonder wonder)
        {
            _wonder = wonder;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var postponeAlarmForDruids = _wonder.Type == WonderType.Monster || _wonder.Type == WonderType.MonstersLair;
            
            Alarm(context.WarriorService.BorealUnits, postponeAlarmForDruids, _wonder.Position, null);
            
            return true;
        }

        protected override bool NeedToStopAlarm(IBorealUnit borealUnit)
        {
            // Without a limit or a participant list every alive unit is scanned; with a limit of
            // 3, the pass stops after the first scan that leaves 3 or more participants.
            if (_wonder.ParticipantsLimit.HasValue && _wonder.Participants != null)
            {
                return _wonder.Participants.Count >= _wonder.ParticipantsLimit.Value;
            }

            return false;
        }
    }
}
