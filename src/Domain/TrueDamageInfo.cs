/*
 * Describes plain damage of a given amount with neutral element and maximum defence penetration,
 * and with no chaining, draining, ticks, buffs or effects.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class TrueDamageInfo : BaseDamageInfo, IDamageInfo
    {
        public Element Element => Element.Neutral;
        public int TickCount => 0;
        public int HealthDrain => 0;
        public int ChainCount => 0;
        /// <summary>
        /// Reading AoeRange, AttackRange, AttackRpm or DamageType throws NotSupportedException, so
        /// code handling this kind of damage must not read them; check IsAoe, which is false,
        /// instead of AoeRange.
        /// </summary>
        public float AoeRange => throw new NotSupportedException();
        public bool IsAoe => false;
        public float AttackRange => throw new NotSupportedException();
        public float AttackRpm => throw new NotSupportedException();
        public string[]? AddBuffOnDamage => null;
        public int DefencePenetration => Constants.MaxDefencePenetration;
        public int DefenceIgnore => 0;
        public DamageType DamageType => throw new NotSupportedException();
        public float InstantKillChance => 0;
        public IDamageSource DamageSource => null;
        public string[] DamageEffects => Array.Empty<string>();
        public TrueDamageInfo(int damage)
            : base(damage, 0, 0)
        {
        }
    }
}
