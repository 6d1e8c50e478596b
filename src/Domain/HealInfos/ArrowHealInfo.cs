/*
 * Takes a fixed snapshot of a healer's attributes, at construction, for a heal delivered by an
 * arrow. The heal amount comes from the entity's current Damage attribute, and range, rate,
 * accuracy, speed, element and chain count are each read once.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.HealInfos
{
    public class ArrowHealInfo<T> : BaseHealInfo, IArrowHealInfo where T : IHealSource, IEntityWithAttributes, IHealer
    {
        public IHealSource HealSource { get; }
        public HealType HealType { get; }
        public Element Element { get; }
        public float HealRpm { get; }
        public float HealRange { get; }
        public float AoeRange { get; }
        public bool IsAoe { get; }
        public string BulletCode { get; }
        public float ArrowAccuracy { get; }
        public float ArrowSpeed { get; }

        public int ChainCount { get; }

        /// <summary>
        /// Only the base heal amount is read through GetAttributeCurrentValue; every other field
        /// below uses GetAttributeValue.
        /// </summary>
        public ArrowHealInfo(T entityWithAttributes, string bulletCode) : base(entityWithAttributes.GetAttributeCurrentValue<int>(AttributeEnum.Damage))
        {
            BulletCode = bulletCode;

            HealSource = entityWithAttributes;
            Element = entityWithAttributes.GetAttributeValue<Element>(AttributeEnum.Element);
            HealType = entityWithAttributes.HealType;
            ArrowAccuracy = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.ArrowAccuracy);
            ArrowSpeed = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.ArrowSpeed);
            HealRpm = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AttackRpm);
            HealRange = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AttackRange);
            AoeRange = entityWithAttributes.GetAttributeValue<float>(AttributeEnum.AoeRange);
            ChainCount = entityWithAttributes.GetAttributeValue<int>(AttributeEnum.ChainCount);
            // IsAoe is derived instead of read: an AoeRange of 0 or less means a single-target
            // heal, while for example 1.5 gives true.
            IsAoe = AoeRange > 0;
        }
    }
}
