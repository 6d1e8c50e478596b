/*
 * Carries everything a hit needs: base damage and per-tile bonus, element, ticks, drain, chaining,
 * attack rate and ranges, area flags, buffs and effects to apply, defence penetration,
 * instant-kill chance and the source.
 */
using Orx.Core.Common;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IDamageInfo
    {
        int Damage { get; }
        int DamageBonusPerTile { get; }
        float DamageDistance { get; }
        Element Element { get; }
        int TickCount { get; }
        int HealthDrain { get; }
        int ChainCount { get; }
        float AttackRpm {get; }
        float AttackRange { get; }
        float AoeRange { get; }
        bool IsAoe { get; }
        string[] AddBuffOnDamage { get; }
        int DefencePenetration { get; }
        int DefenceIgnore { get; }
        float InstantKillChance { get; }
        DamageType DamageType { get; }
        string[] DamageEffects { get;  }

        IDamageSource DamageSource { get;  }

        /// <summary>
        /// Accepts a float while Damage is read back as an int, so how the value is rounded is up
        /// to the implementation.
        /// </summary>
        void ReduceDamage(float newDamage);
    }
}
