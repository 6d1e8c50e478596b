/*
 * Routes attribute-change notifications to the entity, and perk-driven upgrade requests from the
 * perk block to the attribute block. The three properties are assigned from outside and must be
 * set before any method is called, since each method forwards straight to one of them. String-list
 * changes reach the perk block before the entity, so perk tag checks see the new tags by the time
 * the entity reacts.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Blocks
{
    public class BaseEntityWithPerksBlockMediator
    {
        public AttributeBlock AttributeBlock { get; set; }
        public PerkBlock PerkBlock { get; set; }
        public IEntityToAttribute Entity { get; set; }

        public void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            this.Entity.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeIntegerCurrentValueChanged(AttributeEnum attributeCode, int newCurrentValue, int oldCurrentValue)
        {
            this.Entity.AttributeIntegerCurrentValueChanged(attributeCode, newCurrentValue, oldCurrentValue);
        }

        public void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            this.Entity.AttributeFloatValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            this.Entity.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeStringListValueChanged(AttributeEnum attributeCode, string[] newValue, string[] oldValue)
        {
            // The perk block keeps only the Tags attribute from this call; it is updated first so
            // its tag array already holds the new value when the entity is notified.
            this.PerkBlock.AttributeStringListValueChanged(attributeCode, newValue, oldValue);
            this.Entity.AttributeStringListValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeEnumValueChanged<T>(AttributeEnum attributeCode, T newValue, T oldValue) where T : struct, Enum
        {
            this.Entity.AttributeEnumValueChanged<T>(attributeCode, newValue, oldValue);
        }

        public void AttributeElementChanged(AttributeEnum attributeCode, Element newValue, Element oldValue)
        {
            this.Entity.AttributeElementChanged(attributeCode, newValue, oldValue);
        }

        /// <summary>
        /// latestUpgrades stays null unless a perk is being added during the reset, in which case
        /// PerkBlock passes that perk's upgrades.
        /// </summary>
        public void ResetAttributes(List<EntityAttributeModel> newAttributeModels, List<AttributeUpgradeModel> existingUpgrades, IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            this.AttributeBlock.ResetAttributes(newAttributeModels, existingUpgrades, latestUpgrades);
        }

        public void RecalculateAttributes(List<AttributeUpgradeModel> allUpgrades, Element initialElement)
        {
            this.AttributeBlock.RecalculateAttributes(allUpgrades, initialElement);
        }

        /// <summary>
        /// PerkBlock passes the full list of active upgrades, plus the newly activated perk's
        /// upgrades after a single add, or null after removals, replacements and batch changes.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, IList<AttributeUpgradeModel> latestUpgrades)
        {
            this.AttributeBlock.ApplyUpgrade(allUpgrades, latestUpgrades);
        }
    }
}
