/*
 * Declares an attribute in two layers. A non-generic part applies upgrade models and resets, and a
 * typed part holds basic, value and current values with setters and adders for each.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.EntityAttributes
{
    public interface IEntityAttribute
    {
        void ApplyUpgrade(List<AttributeUpgradeModel> totalAttributeUpgrades, AttributeUpgradeModel newUpgrade);

        void Reset(EntityAttributeModel entityAttributeModel,
            List<AttributeUpgradeModel> totalAttributeUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null);

        void ResetToDefault(List<AttributeUpgradeModel> attributeUpgradeModels);
        void ResetCurrentValueToValue();
        bool IsValueDefault();
    }

    public interface IEntityAttribute<T> : IEntityAttribute
    {
        T BasicValue { get; }
        T Value { get; }
        T CurrentValue { get; }

        void SetValue(T newValue);

        void SetCurrentValue(T newCurrentValue);

        /// <summary>
        /// There is one Add method per layer (basic, value, current); each takes an amount of T and
        /// returns a T.
        /// </summary>
        T AddToAttributeBasicValue(T value);

        T AddToAttributeValue(T value);

        T AddToAttributeCurrentValue(T value);
    }
}
