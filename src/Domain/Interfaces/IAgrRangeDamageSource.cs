/*
 * Declares a damage source that is given an enemy squad and raises an event when it finds an
 * attack target.
 */
using System;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Interfaces
{
    public interface IAgrRangeDamageSource : IDamageSource
    {
        event EventHandler<AttackTargetFoundEventArgs> OnAttackTargetFound;

        void SetEnemySquad(ISquad squad);
    }
}
