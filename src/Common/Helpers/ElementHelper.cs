/*
 * Element lookups: choosing the element with the highest damage multiplier against a target, and
 * reading the element stored among an entity's attributes.
 */
namespace Orx.Core.Common.Helpers
{
    using System.Collections.Generic;
    using GameData;
    using GameData.Enums;
    using GameData.Models;

    public static class ElementHelper
    {
        /// <summary>
        /// Starts with the source element's multiplier as the bar to beat and replaces it only on a
        /// strictly higher value, so ties keep the earlier choice and the source beats equal
        /// candidates. Returns true only when a different element was picked; otherwise the out
        /// value stays the source element.
        /// </summary>
        public static bool TryGetBestAdaptationElement(ElementCode targetElement, ElementCode sourceElement, IEnumerable<ElementCode> adaptationElementCodes, IGameDataManager gameDataManager, out ElementCode adaptationElementCode)
        {
            adaptationElementCode = sourceElement;
            var bestDamageMultiplier = gameDataManager.ElementPowers.GetDamageMultiplier(sourceElement, 1, targetElement);

            foreach (var elementCode in adaptationElementCodes)
            {
                if (elementCode == sourceElement)
                {
                    continue;
                }

                var damageMultiplier = gameDataManager.ElementPowers.GetDamageMultiplier(elementCode, 1, targetElement);

                if (damageMultiplier > bestDamageMultiplier)
                {
                    adaptationElementCode = elementCode;
                    bestDamageMultiplier = damageMultiplier;
                }
            }

            return adaptationElementCode != sourceElement;
        }
        
        /// <summary>
        /// Returns the BasicElementCode of the first attribute whose code is Element; a null list,
        /// or one with no such attribute, yields Neutral.
        /// </summary>
        public static ElementCode GetElementCodeFromAttributes(List<EntityAttributeModel> attributes)
        {
            if (attributes == null)
            {
                return ElementCode.Neutral;
            }
            
            var attributesCount = attributes.Count;

            for (var i = 0; i < attributesCount; i++)
            {
                if (attributes[i].AttributeCode == AttributeEnum.Element)
                {
                    return attributes[i].BasicElementCode;
                }
            }
            
            return ElementCode.Neutral;
        }
    }
}
