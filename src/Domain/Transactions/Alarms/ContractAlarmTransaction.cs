/*
 * Alarms boreal units near a position on behalf of a contract. Each rescanned unit whose new
 * target the contract contains is registered as a participant if it is not one already. The pass
 * stops once that happens as many times as the contract had free slots when this transaction was
 * built. Druids are postponed only when the contract is an attack contract.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using UnityEngine;

namespace Orx.Core.Domain.Transactions.Alarms
{
    public class ContractAlarmTransaction : BaseAlarmTransaction
    {
        private readonly IContract _contract;
        private readonly Vector2 _position;
        /// <summary>
        /// A snapshot of the contract's free slots taken at construction and counted down locally,
        /// not read live from the contract.
        /// </summary>
        private int _contractFreeParticipantSlots;

        public ContractAlarmTransaction(IContract contract, Vector2 position)
        {
            _contract = contract;
            _position = position;
            _contractFreeParticipantSlots = contract.FreeParticipantSlots;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var postponeAlarmForDruids = _contract is IAttackContract;
            Alarm(context.WarriorService.BorealUnits, postponeAlarmForDruids, _position, _contract);

            return true;
        }

        protected override bool NeedToStopAlarm(IBorealUnit borealUnit)
        {
            var alarmTarget = borealUnit.Target;
            
            // A unit counts toward the slots whenever its target matches, whether or not
            // TryRegisterParticipant succeeds.
            if (_contract.ContainsTarget(alarmTarget))
            {
                if (!_contract.Participants.Contains(borealUnit))
                {
                    _contract.TryRegisterParticipant(borealUnit);
                }

                _contractFreeParticipantSlots--;
                // With 2 free slots, the second matching unit brings the count to 0 and ends the
                // pass; a count that starts at 0 goes negative on the first match and never ends
                // the pass early.
                if (_contractFreeParticipantSlots == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
