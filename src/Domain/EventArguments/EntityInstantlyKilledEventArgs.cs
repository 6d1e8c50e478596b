/*
 * Mission event naming the attack target that was instantly killed, so listeners can react to the
 * kill without a normal damage path.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.EventArguments
{
    public class EntityInstantlyKilledEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.EntityInstantlyKilled;

        public IAttackTarget AttackTarget { get; }

        public EntityInstantlyKilledEventArgs(IAttackTarget attackTarget)
        {
            AttackTarget = attackTarget;
        }
    }
}
