using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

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
        /// The base receives the flat damage, the per-tile bonus and the distance travelled.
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

            // Any positive AoE range makes the hit area damage; zero or a negative value means a
            // single target.
            IsAoe = AoeRange > 0;
        }
    }
}
