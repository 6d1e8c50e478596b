/*
 * Declares a living entity with total and current health and shield, defence values, stun and
 * alive state. It offers kill, heal, full heal and vampire healing, with events for restore,
 * disposal, health change and shield removal.
 */
using System;
using Orx.Core.Domain.HealInfos;

namespace Orx.Core.Domain.Interfaces
{
    public interface IAliveEntity : IDomainEntity, IDestructible, IDamageable, IBaseEntityWithMediator, IEntityWithSide,
        IEntityWithAttributes
    {
        event EventHandler OnRestored;
        event EventHandler OnDisposed;
        event EventHandler OnCurrentHealthChanged;
        event ShieldRemovedEventHandler OnShieldRemoved;

        int Health { get; }
        int CurrentHealth { get; }
        int Shield { get; }
        int CurrentShield { get; }

        int Defence { get; }

        int AoeDefence { get; }

        bool HasShield { get; }

        bool IsStunned { get; }

        Enums.AliveState AliveState { get; }

        void Kill(bool blockRestore = false);

        void FullHeal();

        void Heal(IHealInfo healInfo);

        void Vampire(VampireHealInfo vampireHealInfo);
    }
}
