/*
 * Describes damage dealt by poison, carrying the attacker, the health drain, the buffs to apply,
 * the defence penetration and ignore values, and the instant-kill chance. The element is taken
 * from the damage source. Tick and chain counts are zero and AoE is off, while range, RPM and
 * damage type are unsupported.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class PoisonDamageInfo : BaseDamageInfo, IDamageInfo
    {
        public Element Element { get; }
        public int TickCount => 0;
        public int HealthDrain { get; }
        public int ChainCount => 0;
        /// <summary>
        /// Reading AoeRange, AttackRange, AttackRpm or DamageType throws NotSupportedException, so
        /// code that handles IDamageInfo must not read them for poison.
        /// </summary>
        public float AoeRange => throw new NotSupportedException();
        public bool IsAoe => false;
        public float AttackRange => throw new NotSupportedException();
        public float AttackRpm => throw new NotSupportedException();
        public string[] AddBuffOnDamage { get; }
        public DamageType DamageType => throw new NotSupportedException();
        public int DefencePenetration { get; }
        public int DefenceIgnore { get; }
        public float InstantKillChance { get; }
        public IDamageSource DamageSource { get; }
        public string[] DamageEffects { get; }

        public PoisonDamageInfo(int damage, int healthDrain, string[] addBuffOnDamage, IDamageSource damageSource,
            int defencePenetration, int defenceIgnore, float instantKillChance) : base(damage, 0, 0)
        {
            // Reads Element from damageSource right away, so a null damage source throws here.
            Element = damageSource.Element;
            HealthDrain = healthDrain;
            AddBuffOnDamage = addBuffOnDamage;
            DamageSource = damageSource;
            DefencePenetration = defencePenetration;
            DefenceIgnore = defenceIgnore;
            InstantKillChance = instantKillChance;
        }
    }
}
