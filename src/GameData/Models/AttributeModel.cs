/*
 * Attribute definition read from game data that turns its raw default fields into typed defaults.
 * Precalculate must run before the Default* getters are read, or they return false and each enum's
 * zero value. Precalculate parses DefaultEnumValue into the matching enum for the DamageType,
 * HealType and BehaviourMode codes. For Bit attributes it turns DefaultValue into a bool. Parse
 * problems are only logged, but a Bit attribute without DefaultValue throws.
 */
using System;

using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all Attribute data from Json file
    /// </summary>
    [Serializable]
    public class AttributeModel : IEntityModel<AttributeEnum>, IModelWithPrecalculate
    {
        public AttributeEnum Code { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        public AttributeType Type { get; set; }

        public bool HasCurrentValue { get; set; }

        public float? DefaultValue { get; set; }

        public float? DefaultCurrentValue { get; set; }

        public string DefaultEnumValue { get; set; }

        public float? MinValue { get; set; }

        public float? MaxValue { get; set; }

        public AttributeGroupCode Group { get; set; }

        public int SortOrder { get; set; }

        public bool ShowDefault { get; set; }

        public AttributeFormat AttributeFormat { get; set; }

        public bool CanCombine { get; set; }

        public string StatusCode { get; set; }

        /// <summary>
        /// Backing fields are written only by Precalculate; before that they hold false and each
        /// enum's zero value.
        /// </summary>
        private bool _defaultBoolValue;

        private DamageType _defaultDamageType;

        private BehaviourMode _defaultBehaviourMode;

        private HealType _defaultHealType;

        public bool DefaultBoolValue => _defaultBoolValue;

        public DamageType DefaultDamageType => _defaultDamageType;

        public HealType DefaultHealType => _defaultHealType;

        public BehaviourMode DefaultBehaviourMode => _defaultBehaviourMode;

        public void Precalculate(GameDataModel gameDataModel)
        {
            // Only these three codes read DefaultEnumValue; for any other code the enum defaults
            // stay at their zero values.
            switch (Code)
            {
                case AttributeEnum.DamageType:
                    _defaultDamageType = GetEnumValue<DamageType>();
                    break;
                case AttributeEnum.HealType:
                    _defaultHealType = GetEnumValue<HealType>();
                    break;
                case AttributeEnum.BehaviourMode:
                    _defaultBehaviourMode = GetEnumValue<BehaviourMode>();
                    break;
            }

            switch (Type)
            {
                // A Bit attribute reads DefaultValue as a flag: 1 or 0.5 gives true, while 0 or -2
                // gives false. A missing value throws instead of guessing.
                case AttributeType.Bit:
                    if (!DefaultValue.HasValue)
                    {
                        throw new NotSupportedException($"To init attribute {Code} by model the DefaultValue file is required!");
                    }

                    _defaultBoolValue = DefaultValue.Value > 0;
                    break;
            }
        }

        /// <summary>
        /// Parses DefaultEnumValue by name with the case-sensitive Enum.TryParse overload. An empty
        /// value or a failed parse is logged and not thrown. When parsing fails, the result is
        /// default(T), the enum's zero value.
        /// </summary>
        private T GetEnumValue<T>() where T : struct, Enum
        {
            if(string.IsNullOrEmpty(DefaultEnumValue))
            {
                Debug.LogError($"To init attribute {Code} DefaultEnumValue field is required!");
            }

            // Null is replaced before parsing so TryParse always receives a string.
            if (!Enum.TryParse(DefaultEnumValue ?? string.Empty, out T typed))
            {
                Debug.LogError($"Attribute {Code}: Unable to parse {DefaultEnumValue} to Enum {nameof(T)}!");
            }

            return typed;
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            throw new NotSupportedException();
        }
    }
}
