/*
 * Holds one attribute's base value as a float, an enum name string or a string list, and turns the
 * enum name into a typed value during Precalculate. Only the typed field matching AttributeCode is
 * parsed; the other typed fields keep their default enum value.
 */
using System;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class EntityAttributeModel : IModelWithPrecalculate
    {
        public AttributeEnum AttributeCode { get; set; }
        public float BasicValue { get; set; }
        public string BasicEnumValue { get; set; }
        public string[] BasicList { get; set; }

        private DamageType _basicDamageType;
        public DamageType BasicDamageType => _basicDamageType;

        private HealType _basicHealType;
        public HealType BasicHealType => _basicHealType;

        private BehaviourMode _basicBehaviourMode;
        public BehaviourMode BasicBehaviourMode => _basicBehaviourMode;

        private ElementCode _basicElementCode;
        public ElementCode BasicElementCode => _basicElementCode;

        public void Precalculate(GameDataModel gameDataModel)
        {
            // Attribute codes outside these four cases leave every typed field at its default.
            switch (AttributeCode)
            {
                case AttributeEnum.DamageType:
                    _basicDamageType = GetEnumValue<DamageType>();
                    break;
                case AttributeEnum.BehaviourMode:
                    _basicBehaviourMode = GetEnumValue<BehaviourMode>();
                    break;
                case AttributeEnum.Element:
                    _basicElementCode = GetEnumValue<ElementCode>();
                    break;
                case AttributeEnum.HealType:
                    _basicHealType = GetEnumValue<HealType>();
                    break;
            }
        }

        /// <summary>
        /// Parse failures only log, so the caller always gets a value. With BasicEnumValue null,
        /// both errors are logged, parsing the empty string fails, and default(T), the zero enum
        /// value, is returned. Enum.TryParse here is case-sensitive and also accepts numeric
        /// strings.
        /// </summary>
        private T GetEnumValue<T>() where T : struct, Enum
        {
            if (string.IsNullOrEmpty(BasicEnumValue))
            {
                Debug.LogError($"To init attribute {AttributeCode} BasicEnumValue field is required!");
            }

            if (!Enum.TryParse(BasicEnumValue ?? string.Empty, out T result))
                Debug.LogError($"Attribute {AttributeCode}: Unable to parse {BasicEnumValue} to Enum {nameof(T)}!");
            return result;
        }
    }
}
