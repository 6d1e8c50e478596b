/*
 * Builds and owns one entity's map from attribute codes to typed attribute objects, and looks up
 * each code's attribute type in game data to decide which concrete class to create. The
 * constructor fills the map in three phases: configured attribute models, then codes seen only in
 * the initial upgrades, then an Element attribute if none was made. ApplyUpgrade and
 * ResetAttributes recompute every attribute in the map from upgrade lists, and the typed getters
 * and adders all go through GetAttribute, which creates a missing attribute from game data on
 * first use. Each attribute object is given this block and reports value changes back through the
 * AttributeValueChanged overloads. Those overloads forward the change to BlockMediator when one is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EntityAttributes;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Blocks
{
    /// <summary>
    /// This clsss is used by Enity like objects as it handles its list of supported attributes
    /// </summary>
    public class AttributeBlock:

        IEntityToAttribute<int>,
        IEntityToAttribute<float>,
        IEntityToAttribute<bool>,
        IEntityToAttribute<string[]>,
        IEntityToAttribute<Element>,

        IEntityToAttribute<DamageType>,
        IEntityToAttribute<BehaviourMode>,
        IEntityToAttribute<HealType>
    {
        /// <summary>
        /// Game data source for attribute definitions. Each definition's Type picks the concrete
        /// attribute class and is also used to build error messages.
        /// </summary>
        private readonly IGameDataManager _gameDataManager;

        /// <summary>
        /// The getter is private and the setter public, so the mediator is assigned from outside
        /// after construction. Any change callback raised while the constructor builds attributes
        /// meets a null mediator and is dropped by the null-conditional calls below.
        /// </summary>
        public BaseEntityWithPerksBlockMediator BlockMediator { private get; set; }

        /// <summary>
        /// The phase order matters: attributes from attributeModels are created first with their
        /// entity-specific settings, so the upgrade phase only adds defaults for codes those models
        /// lack. The Element phase comes last so it can see whether either earlier phase already
        /// made one.
        /// </summary>
        public AttributeBlock(
            List<EntityAttributeModel> attributeModels,
            List<AttributeUpgradeModel> initialUpgrades,
            Element? element,
            IGameDataManager gameDataManager)
        {
            _gameDataManager = gameDataManager;
            // Set by either of the first two phases when they create any attribute whose type is
            // Element, whatever its code. The final phase then skips creating
            // AttributeEnum.Element.
            var elementIsSet = false;

            if (attributeModels != null)
            {
                foreach (var entityAttributeModel in attributeModels)
                {
                    // Each configured code is resolved through game data, and the definition's
                    // Type, not the entity model, chooses which class is built.
                    var attributeModel = _gameDataManager.Attributes.GetItem(entityAttributeModel.AttributeCode);
                    var attributeType = attributeModel.Type;

                    switch (attributeType)
                    {
                        case AttributeType.IntegerFlatPercent:
                            var integerFlatPercentEntityAttribute = new IntegerFlatPercentEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, integerFlatPercentEntityAttribute);
                            break;
                        case AttributeType.IntegerFlatOnly:
                            var integerFlatOnlyEntityAttribute = new IntegerFlatOnlyEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, integerFlatOnlyEntityAttribute);
                            break;
                        case AttributeType.Bit:
                            var boolEntityAttribute =
                                new BoolEntityAttribute(this, entityAttributeModel, attributeModel, initialUpgrades);
                            AddBoolEntityAttribute(entityAttributeModel.AttributeCode, boolEntityAttribute);
                            break;
                        case AttributeType.StringList:
                            var stringListEntityAttribute = new StringListEntityAttribute(this, entityAttributeModel,
                                attributeModel, initialUpgrades);
                            AddStringListEntityAttribute(entityAttributeModel.AttributeCode, stringListEntityAttribute);
                            break;
                        case AttributeType.DamageType:
                            var damageTypeEnumEntityAttribute = new DamageTypeEnumEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, damageTypeEnumEntityAttribute);
                            break;
                        case AttributeType.HealType:
                            var healTypeEnumEntityAttribute = new HealTypeEnumEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, healTypeEnumEntityAttribute);
                            break;
                        case AttributeType.BehaviourMode:
                            var behaviourModeEnumEntityAttribute = new BehaviourModeEnumEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, behaviourModeEnumEntityAttribute);
                            break;
                        // The Element attribute gets the nullable element argument instead of
                        // initialUpgrades, unlike every other case here.
                        case AttributeType.Element:
                            var elementEntityAttribute =
                                new ElementEntityAttribute(this, entityAttributeModel, attributeModel, element);
                            AddElementEntityAttribute(entityAttributeModel.AttributeCode, elementEntityAttribute);
                            elementIsSet = true;
                            break;
                        case AttributeType.FloatPercent:
                            var floatPercentEntityAttribute = new FloatFlatPercentEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, floatPercentEntityAttribute);
                            break;
                        case AttributeType.FloatOnly:
                            var floatFlatOnlyEntityAttribute = new FloatFlatOnlyEntityAttribute(this,
                                entityAttributeModel, attributeModel, initialUpgrades);
                            AddEntityAttribute(entityAttributeModel.AttributeCode, floatFlatOnlyEntityAttribute);
                            break;
                        // An unsupported type is logged and skipped, so construction continues
                        // with the remaining models. CreateEntityAttributeByAttributeModel throws
                        // for the same situation instead.
                        default:
                            UnityConsole.LogError(
                                $"AttributeBlock - CTOR: Entity attr model {entityAttributeModel.AttributeCode} " +
                                $"has unsupported attribute {attributeModel.Type}");
                            break;
                    }
                }
            }

            if (initialUpgrades != null)
            {
                foreach (var attributeUpgradeModel in initialUpgrades)
                {
                    // Skips codes already built from attributeModels or from an earlier upgrade
                    // entry. If the list holds three upgrades for one code, only the first creates
                    // an attribute.
                    if (_entityAttributes.ContainsKey(attributeUpgradeModel.AttributeCode))
                    {
                        continue;
                    }

                    // The whole initialUpgrades list is passed, not only the entries for this
                    // code, and no entity model is given, so the attribute starts from its
                    // game-data definition.
                    CreateEntityAttributeByAttributeModel(attributeUpgradeModel.AttributeCode, element,
                        out var elementAttributeCreated, initialUpgrades);

                    if (elementAttributeCreated)
                    {
                        elementIsSet = true;
                    }
                }
            }

            if (!elementIsSet)
            {
                // Creates the Element attribute with the passed element, which may be null, and
                // with no upgrades.
                CreateEntityAttributeByAttributeModel(AttributeEnum.Element, element, out var _);
            }
        }

        /// <summary>
        /// Works in two passes that share one set of visited codes. The first pass handles each
        /// distinct code in allUpgrades: it creates the attribute if missing and applies the full
        /// list, together with the first matching entry from latestUpgrades. The second pass
        /// recomputes every other attribute already in the map with a null latest upgrade. Example:
        /// allUpgrades [Hp, Hp, Speed] and existing keys {Hp, Armor, Element}. Hp is applied once,
        /// Speed is created and applied, then Armor and Element are applied with null.
        /// </summary>
        public void ApplyUpgrade(List<AttributeUpgradeModel> allUpgrades, IList<AttributeUpgradeModel> latestUpgrades)
        {
            // The set comes from a pool and goes back to it when the using block ends, so repeated
            // upgrades do not allocate a new set each time.
            using (CollectionPool<HashSet<AttributeEnum>, AttributeEnum>.Get(out var newAttributeConditions))
            {
                for (int i = 0, count = allUpgrades.Count; i < count; i++)
                {
                    var attributeCode = allUpgrades[i].AttributeCode;

                    // HashSet.Add returns false for a code seen before, so each attribute is
                    // upgraded at most once per call.
                    if (!newAttributeConditions.Add(attributeCode))
                    {
                        continue;
                    }

                    var existingAttribute = GetOrCreateAttribute(attributeCode);

                    AttributeUpgradeModel latestAttributeUpgrade = null;
                    if (latestUpgrades != null)
                    {
                        // Linear search; when latestUpgrades holds several entries for the code,
                        // only the first is used.
                        for (int j = 0, existingCount = latestUpgrades.Count; j < existingCount; j++)
                        {
                            var latestUpgrade = latestUpgrades[j];
                            if (latestUpgrade.AttributeCode == attributeCode)
                            {
                                latestAttributeUpgrade = latestUpgrade;
                                break;
                            }
                        }
                    }

                    existingAttribute.ApplyUpgrade(allUpgrades, latestAttributeUpgrade);
                }

                // Attributes created in the first pass are already in the visited set, so this
                // pass only reaches attributes that have no entry in allUpgrades. Recomputing them
                // keeps their values in step with the current upgrade list.
                for (int i = 0, count = _entityAttributes.ExistingKeys.Length; i < count; i++)
                {
                    var existingAttributeCode = _entityAttributes.ExistingKeys[i];

                    if (!newAttributeConditions.Add(existingAttributeCode))
                    {
                        continue;
                    }

                    var existingAttribute = GetOrCreateAttribute(existingAttributeCode);

                    // A null latest upgrade marks that nothing new arrived for this attribute in
                    // this call.
                    existingAttribute.ApplyUpgrade(allUpgrades, null);
                }
            }
        }

        /// <summary>
        ///     This is a hack just for Mob machanic, we need to review it with Element as Dynmanic Block
        /// </summary>
        public void RecalculateAttributes(List<AttributeUpgradeModel> allUpgrades, Element actualElement)
        {
            // The element is set before ApplyUpgrade, so the recompute pass over every attribute
            // runs with the new element already in place.
            this.SetAttributeValue(AttributeEnum.Element, actualElement);
            ApplyUpgrade(allUpgrades, null);
        }

        /// <summary>
        /// For each new model, the matching attribute is reset with only the upgrades that share
        /// its code, while latestUpgrades is passed whole. Every remaining attribute in the map is
        /// then reset to its default with its own upgrades. existingUpgrades must not be null,
        /// because the ToArray call fails on a null sequence.
        /// </summary>
        public void ResetAttributes(List<EntityAttributeModel> newAttributeModels,
            IEnumerable<AttributeUpgradeModel> existingUpgrades,
            IList<AttributeUpgradeModel> latestUpgrades = null)
        {
            // Materializes the sequence once so the per-attribute Where filters do not enumerate
            // it again. An array argument is reused without copying.
            var existingUpgradeArray = existingUpgrades as AttributeUpgradeModel[] ??
                                       existingUpgrades.ToArray();

            foreach (var attributeModel in newAttributeModels)
            {
                var attribute = GetOrCreateAttribute(attributeModel.AttributeCode);
                var upgradesForTheAttribute =
                    existingUpgradeArray.Where(x => x.AttributeCode == attributeModel.AttributeCode)
                        .ToList();

                attribute.Reset(attributeModel, upgradesForTheAttribute, latestUpgrades);
            }

            // Taken as an array before the loop, and it includes codes created by the first loop
            // only if they are absent from newAttributeModels, which they never are. Except also
            // removes duplicates.
            var attributeCodes = _entityAttributes.ExistingKeys
                .Except(newAttributeModels.Select(x => x.AttributeCode))
                .ToArray();

            foreach (var attributeCode in attributeCodes)
            {
                var upgradesForTheAttribute = existingUpgradeArray.Where(x => x.AttributeCode == attributeCode)
                    .ToList();
                var attribute = _entityAttributes[attributeCode];
                attribute.ResetToDefault(upgradesForTheAttribute);
            }
        }

        /// <summary>
        /// These wrappers never fail for a code that is missing from the map, because GetAttribute
        /// creates it. They do throw InvalidCastException when T does not match the attribute's
        /// type, for example GetAttributeValue&lt;float&gt; on an integer attribute.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attributeCode) =>
            this.GetAttribute<T>(attributeCode).BasicValue;

        public T GetAttributeValue<T>(AttributeEnum attributeCode) => this.GetAttribute<T>(attributeCode).Value;

        public T GetAttributeCurrentValue<T>(AttributeEnum attributeCode) =>
            this.GetAttribute<T>(attributeCode).CurrentValue;

        public T AddToAttributeBasicValue<T>(AttributeEnum attributeCode, T value) =>
            this.GetAttribute<T>(attributeCode).AddToAttributeBasicValue(value);

        public T AddToAttributeValue<T>(AttributeEnum attributeCode, T value) =>
            this.GetAttribute<T>(attributeCode).AddToAttributeValue(value);

        public T AddToAttributeCurrentValue<T>(AttributeEnum attributeCode, T value) =>
            this.GetAttribute<T>(attributeCode).AddToAttributeCurrentValue(value);

        /// <summary>
        /// Only for int attributes. The sum is passed to SetCurrentValue rather than stored
        /// directly, for example a current value of 30 with valueToAdd -12 sets 18.
        /// </summary>
        public void ChangeAttributeCurrentValue(AttributeEnum attributeCode, int valueToAdd)
        {
            var attributeToAddToCurrentValue = this.GetAttribute<int>(attributeCode);
            var newValue = attributeToAddToCurrentValue.CurrentValue + valueToAdd;
            attributeToAddToCurrentValue.SetCurrentValue(newValue);
        }

        public void SetAttributeCurrentValue<T>(AttributeEnum attributeCode, T value)
        {
            var attribute = this.GetAttribute<T>(attributeCode);
            attribute.SetCurrentValue(value);
        }

        public void ResetAttributeCurrentValueToValue<T>(AttributeEnum attributeCode)
        {
            var attribute = this.GetAttribute<T>(attributeCode);
            attribute.ResetCurrentValueToValue();
        }

        /// <summary>
        /// Private; in this class only RecalculateAttributes uses it, to overwrite the Element
        /// value.
        /// </summary>
        private void SetAttributeValue<T>(AttributeEnum attributeCode, T value)
        {
            var attribute = this.GetAttribute<T>(attributeCode);
            attribute.SetValue(value);
        }

        /// <summary>
        /// A missing attribute is created with no element and no initial upgrades, so it starts
        /// from its game-data definition.
        /// </summary>
        private IEntityAttribute GetOrCreateAttribute(AttributeEnum attributeCode)
        {
            if (!_entityAttributes.TryGetValue(attributeCode, out var existingAttribute))
            {
                existingAttribute = CreateEntityAttributeByAttributeModel(attributeCode, null, out var _);
            }

            return existingAttribute;
        }

        /// <summary>
        /// Mirrors the constructor's switch without an entity model, but it throws for an
        /// unsupported type instead of logging. It adds the new attribute to the map before
        /// returning, so callers that ignore the return value still find it there.
        /// elementAttributeCreated is true only for the Element type.
        /// </summary>
        private IEntityAttribute CreateEntityAttributeByAttributeModel(AttributeEnum attributeCode,
            Element? element, out bool elementAttributeCreated, List<AttributeUpgradeModel> initialUpgrades = null)
        {
            elementAttributeCreated = false;
            var attributeModel = _gameDataManager.Attributes.GetItem(attributeCode);
            IEntityAttribute entityAttribute;

            switch (attributeModel.Type)
            {
                case AttributeType.IntegerFlatPercent:
                    entityAttribute = new IntegerFlatPercentEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.IntegerFlatOnly:
                    entityAttribute = new IntegerFlatOnlyEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.Bit:
                    entityAttribute = new BoolEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.StringList:
                    entityAttribute = new StringListEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.DamageType:
                    entityAttribute = new DamageTypeEnumEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.HealType:
                    entityAttribute = new HealTypeEnumEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.BehaviourMode:
                    entityAttribute = new BehaviourModeEnumEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.Element:
                    entityAttribute = new ElementEntityAttribute(this, attributeModel, element);
                    elementAttributeCreated = true;
                    break;
                case AttributeType.FloatPercent:
                    entityAttribute = new FloatFlatPercentEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                case AttributeType.FloatOnly:
                    entityAttribute = new FloatFlatOnlyEntityAttribute(this, attributeModel, initialUpgrades);
                    break;
                default:
                    throw new NotSupportedException(
                        $"AttributeBlock - CreateEntityAttributeByAttributeModel: Attr model {attributeCode} " +
                        $"has unsupported attribute {attributeModel.Type}");
            }

            _entityAttributes.Add(attributeCode, entityAttribute);

            return entityAttribute;
        }

        /// <summary>
        /// On a missing key it creates the attribute and loops to read it again, so a normal call
        /// runs at most twice. A NotSupportedException from creation propagates out. A failed cast
        /// is rethrown with the type argument that the attribute's definition expects.
        /// </summary>
        private IEntityAttribute<T> GetAttribute<T>(AttributeEnum attributeCode)
        {
            while (true)
            {
                try
                {
                    return (IEntityAttribute<T>)_entityAttributes[attributeCode];
                }
                catch (KeyNotFoundException)
                {
                    CreateEntityAttributeByAttributeModel(attributeCode, null, out _);
                }
                catch (InvalidCastException)
                {
                    var existingType = _gameDataManager.Attributes.GetItem(attributeCode).Type;

                    // GetExpectedType maps the definition's type to the CLR type that callers must
                    // use as T.
                    throw new InvalidCastException($"Attribute {attributeCode} has upgrade type {existingType} and " +
                                                   $"should be called as <{existingType.GetExpectedType().Name}>");
                }
            }
        }

        /// <summary>
        /// These Add helpers all store into the same map; the typed parameters only limit what each
        /// call site may pass in.
        /// </summary>
        private void AddBoolEntityAttribute(AttributeEnum attributeEnum, BoolEntityAttribute newAttribute)
        {
            _entityAttributes.Add(attributeEnum, newAttribute);
        }

        private void AddStringListEntityAttribute(
            AttributeEnum attributeEnum,
            StringListEntityAttribute newAttribute)
        {
            _entityAttributes.Add(attributeEnum, newAttribute);
        }

        private void AddElementEntityAttribute(
            AttributeEnum attributeCode,
            ElementEntityAttribute newAttribute)
        {
            _entityAttributes.Add(attributeCode, newAttribute);
        }

        private void AddEntityAttribute(
            AttributeEnum attributeCode,
            IEntityAttribute newAttribute)
        {
            _entityAttributes.Add(attributeCode, newAttribute);
        }

        /// <summary>
        /// Unlike GetAttribute, this never creates an attribute. A missing code, or a null entry,
        /// counts as default and returns true.
        /// </summary>
        public bool IsValueDefault(AttributeEnum attributeCode)
        {
            IEntityAttribute entityAttribute;
            try
            {
                entityAttribute = _entityAttributes[attributeCode];
            }
            catch (KeyNotFoundException)
            {
                entityAttribute = null;
            }

            return entityAttribute == null || entityAttribute.IsValueDefault();
        }

        /// <summary>
        /// Float value changes are forwarded to the mediator when one is set.
        /// </summary>
        public void AttributeValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            BlockMediator?.AttributeFloatValueChanged(attributeCode, newValue, oldValue);
        }

        /// <summary>
        /// Only int attributes report current-value changes; the non-int overloads of this callback
        /// throw.
        /// </summary>
        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, float newValue,
            float oldValue) => throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, int newValue,
            int oldValue)
        {
            // Int value changes go to the mediator's integer handler, kept apart from
            // current-value changes.
            BlockMediator?.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, int newValue,
            int oldValue)
        {
            // The only current-value change that reaches the mediator.
            BlockMediator?.AttributeIntegerCurrentValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeValueChanged(AttributeEnum attributeCode, string[] newValue, string[] oldValue)
        {
            // Forwards the old and new string arrays as given.
            BlockMediator?.AttributeStringListValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, string[] newValue,
            string[] oldValue) => throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            // Bool value changes are forwarded to the mediator when one is set.
            BlockMediator?.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, bool newValue,
            bool oldValue) => throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, Element newValue, Element oldValue)
        {
            // Element changes use their own mediator handler rather than the shared enum one.
            BlockMediator?.AttributeElementChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, Element newValue,
            Element oldValue) => throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, DamageType newValue,
            DamageType oldValue)
        {
            // DamageType, BehaviourMode and HealType all share the mediator's
            // AttributeEnumValueChanged handler.
            BlockMediator?.AttributeEnumValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, DamageType newValue,
            DamageType oldValue) =>
            throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, BehaviourMode newValue,
            BehaviourMode oldValue)
        {
            BlockMediator?.AttributeEnumValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, BehaviourMode newValue,
            BehaviourMode oldValue) =>
            throw new NotSupportedException();

        public void AttributeValueChanged(AttributeEnum attributeCode, HealType newValue, HealType oldValue)
        {
            BlockMediator?.AttributeEnumValueChanged(attributeCode, newValue, oldValue);
        }

        public void AttributeCurrentValueChanged(AttributeEnum attributeCode, HealType newValue,
            HealType oldValue) => throw new NotSupportedException();

        /// <summary>
        /// Declared last, but field initializers run before the constructor body, so the map exists
        /// when the constructor starts adding to it.
        /// </summary>
        private readonly AttributeDictionary _entityAttributes = new AttributeDictionary();
    }
}
