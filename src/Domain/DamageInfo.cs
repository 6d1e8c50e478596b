/*
 * Describes damage in flight as IDamageInfo values that share a mutable damage number in
 * BaseDamageInfo. DamageInfo<T> snapshots the damage attributes of its source entity when it is
 * built. ChainDamageInfo derives a follow-up hit from an existing one. RedirectedDamageInfo
 * carries a given reduced amount, with most other fields fixed to zero or empty. Damage is the
 * only value that can change after construction, and only through ReduceDamage.
 */
using System;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
namespace Orx.Core.Domain
{
    /// <summary>
    /// Shared base: Damage is the only mutable value, while the per-tile bonus and the distance are
    /// fixed at construction.
    /// </summary>
    public abstract class BaseDamageInfo
    {
        public int Damage { get; private set; }
        public int DamageBonusPerTile { get; }
        public float DamageDistance { get; }
        
        protected BaseDamageInfo(int damage, int damageBonusPerTile, float damageDistance)
        {
            Damage = damage;
            DamageBonusPerTile = damageBonusPerTile;
            DamageDistance = damageDistance;
        }

        /// <summary>
        /// Replaces Damage with the result of MathHelper.MultIntWithoutOverflow on the current
        /// value and the multiplier, so repeated calls compound on the already reduced value.
        /// </summary>
        public void ReduceDamage(float multiplier)
        {
            Damage = MathHelper.MultIntWithoutOverflow(Damage, multiplier);
        }
    }
    
    /// <summary>
    /// Follow-up hit built from another damage: it has a zero per-tile bonus and zero distance, and
    /// reports zero ticks and zero chains.
    /// </summary>
    public class ChainDamageInfo : BaseDamageInfo, IDamageInfo
    {
        public Element Element { get; }
        public int TickCount => 0;
        public int HealthDrain { get; }
        public int ChainCount => 0;
        public float AoeRange { get; }
        public bool IsAoe { get; }
        public float AttackRange { get; }
        public float AttackRpm { get; }
        public string[] AddBuffOnDamage { get; }
        public DamageType DamageType { get; }
        public int DefencePenetration { get; }
        public int DefenceIgnore { get; }
        public float InstantKillChance { get; }
        public IDamageSource DamageSource { get; }
        public string[] DamageEffects { get; }

        /// <summary>
        /// Takes the source's current Damage, so a hit already lowered by ReduceDamage passes on
        /// the lowered amount.
        /// </summary>
        public ChainDamageInfo(IDamageInfo damageInfo) : base(damageInfo.Damage, 0, 0)
        {
            Element = damageInfo.Element;
            HealthDrain = damageInfo.HealthDrain;
            AoeRange = damageInfo.AoeRange;
            IsAoe = damageInfo.IsAoe;
            AttackRange = damageInfo.AttackRange;
            AddBuffOnDamage = damageInfo.AddBuffOnDamage;
            DamageSource = damageInfo.DamageSource;
            AttackRpm = damageInfo.AttackRpm;
            DefencePenetration = damageInfo.DefencePenetration;
            DefenceIgnore = damageInfo.DefenceIgnore;
            DamageType = damageInfo.DamageType;
            InstantKillChance = damageInfo.InstantKillChance;
        }
    }

    /// <summary>
    /// Damage passed on with an explicit reduced amount; only Element, DamageSource and
    /// DamageEffects come from the incoming damage.
    /// </summary>
    public class RedirectedDamageInfo : BaseDamageInfo, IDamageInfo
    {
        public Element Element { get; }
        public int TickCount => 0;
        public int HealthDrain => 0;
        public int ChainCount => 0;
        public float AoeRange => 0;
        public bool IsAoe => false;
        public float AttackRange => 0;
        public float AttackRpm => 0;
        public string[] AddBuffOnDamage => Array.Empty<string>();
        /// <summary>
        /// Reading DamageType throws NotSupportedException, so code handling redirected damage must
        /// not query it.
        /// </summary>
        public DamageType DamageType => throw new NotSupportedException();

        /// <summary>
        /// Uses Constants.MaxDefencePenetration instead of any value from the incoming damage.
        /// </summary>
        public int DefencePenetration => Constants.MaxDefencePenetration;
        public int DefenceIgnore => 0;
        public IDamageSource DamageSource { get; }
        public string[] DamageEffects { get; }

        public RedirectedDamageInfo(IDamageInfo damageInfo, int reducedDamage) : base(reducedDamage, 0, 0f)
        {
            Element = damageInfo.Element;
            DamageSource = damageInfo.DamageSource;
            DamageEffects = damageInfo.DamageEffects;
        }

        public float InstantKillChance => 0f;
    }
}

namespace Orx.Core.Domain
{
    /// <summary>
    /// Модель летящего урона
    /// </summary>
    public class DamageInfo<T> : BaseDamageInfo, IDamageInfo
        where T : IDamageSource, IEntityWithAttributes, IDamager
    {
        public Element Element { get; }
        public int TickCount { get; }
        public int HealthDrain { get; }
        public int ChainCount { get; }
        public float AoeRange { get; }
        public bool IsAoe { get; }
        public float AttackRange { get; }
        public float AttackRpm { get; }
        public string[] AddBuffOnDamage { get; }
        public int DefencePenetration { get; }
        public int DefenceIgnore { get; }
        public DamageType DamageType { get; }
        public float InstantKillChance { get; }
        public IDamageSource DamageSource { get; }
        public string[] DamageEffects { get; }

        /// <summary>
        /// Damage and DamageBonusPerTile come from the entity's DamageValue and DamageBonusPerTile.
        /// The other properties are read from its attributes once here, so later attribute changes
        /// on the source do not alter this instance.
        /// </summary>
        public DamageInfo(T entityWithAttributes, float damageDistance) : base(entityWithAttributes.DamageValue,
            entityWithAttributes.DamageBonusPerTile, damageDistance)
        {
            Element = entityWithAttributes.GetAttributeValue<Element>(AttributeEnum.Element);
            AttackRange = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AttackRange);
            AoeRange = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AoeRange);
            HealthDrain = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.HealthDrain);
            ChainCount = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.ChainCount);
            TickCount = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.TickCount);
            AttackRpm = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AttackRpm);
            AddBuffOnDamage = entityWithAttributes.GetAttributeValue<string[]>(AttributeEnum.AddBuffOnDamage);
            DefencePenetration = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.DefencePenetration);
            DefenceIgnore = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.DefenceIgnore);
            DamageType = entityWithAttributes.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            InstantKillChance = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.InstantKillChance);
            DamageSource = entityWithAttributes;
            DamageEffects = entityWithAttributes.GetAttributeValue<string[]>(AttributeEnum.DamageEffects);

            // Derived rather than read: an AoeRange of 1.5 gives IsAoe true, while 0 or a negative
            // range gives false.
            IsAoe = AoeRange > 0;
        }
    }
}
