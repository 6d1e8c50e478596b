/*
 * Describes a damageable entity that deals damage within a squad and on a side, with attack and
 * aggression ranges, a damage type, target tags and a strike event.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IDamageSource : IEntity, IEntityWithSquad, IEntityWithSide, IEntityWithElement, IDamageable
    {
        float AttackRange { get; }
        float AgrRange { get; }
        DamageType DamageType { get;  }
        string[] TargetTags { get;  }
        event EventHandler<StrikeEventArgs> OnStrike;
    }
}
