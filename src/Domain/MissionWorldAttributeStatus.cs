/*
 * Mirrors an entity's attribute as a mission status. While the tracked value differs from a
 * reference value, StatusObserver holds a dynamic status whose quantity comes from the difference;
 * when the two match, the status is removed. The status code comes from the attribute's game data.
 * Each concrete subclass evaluates once in its constructor, and AttributeValueChanged re-evaluates
 * on every later change.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
namespace Orx.Core.Domain
{
    public abstract class MissionWorldAttributeStatus<T> where T : IComparable<T>
    {
        /// <summary>
        /// Converts the gap between the value and the reference into the quantity shown on the
        /// status.
        /// </summary>
        protected abstract int GetStatusQuantity(T value, T basicValue);
        
        private readonly StatusObserver _statusObserver;
        private readonly string _statusCode;
        private readonly T _basicValue;
        private T _value;
                
        public T Value => _value;

        protected MissionWorldAttributeStatus(AttributeEnum attributeCode, StatusObserver statusObserver, IGameDataManager gameDataManager, T value, T basicValue)
        {
            _statusObserver = statusObserver;
            _basicValue = basicValue;
            _value = value;
            var attributeModel = gameDataManager.Attributes.GetItem(attributeCode);
            _statusCode = attributeModel.StatusCode;
        }

        public void AttributeValueChanged(T newValue)
        {
            _value = newValue;
            ProcessAttributeStatus();
        }

        protected void ProcessAttributeStatus()
        {
            // Equality is tested with CompareTo, not with the quantity. A difference whose
            // quantity rounds to zero therefore still updates the status rather than removing it.
            if (_value.CompareTo(_basicValue) != 0)
            {
                _statusObserver.UpdateDynamicStatus(_statusCode, GetStatusQuantity(_value, _basicValue));
            }
            else
            {
                _statusObserver.RemoveMissionStatus(_statusCode);
            }
        }
    }

    public class MissionWorldFloatAttributeStatus : MissionWorldAttributeStatus<float>
    {
        public MissionWorldFloatAttributeStatus(IEntityWithAttributes entity, AttributeEnum attributeCode, StatusObserver statusObserver, IGameDataManager gameDataManager) 
            : base(attributeCode, statusObserver, gameDataManager, entity.GetAttributeValue<float>(attributeCode), entity.GetAttributeBasicValue<float>(attributeCode))
        {
            // The base constructor does not evaluate, so this call sets the initial status.
            ProcessAttributeStatus();
        }

        /// <summary>
        /// Truncates each side before subtracting: 3.7 against 1.2 gives 3 - 1 = 2, and 1.5 against
        /// 1.2 gives 0.
        /// </summary>
        protected override int GetStatusQuantity(float value, float basicValue)
        {
            return (int) value - (int) basicValue;
        }
    }

    public sealed class MissionWorldIntegerAttributeStatus : MissionWorldAttributeStatus<int>
    {
        public MissionWorldIntegerAttributeStatus(IEntityWithAttributes entity, AttributeEnum attributeCode, StatusObserver statusObserver, IGameDataManager gameDataManager) 
            : base(attributeCode, statusObserver, gameDataManager, entity.GetAttributeValue<int>(attributeCode), entity.GetAttributeBasicValue<int>(attributeCode))
        {
            ProcessAttributeStatus();
        }

        protected override int GetStatusQuantity(int value, int basicValue)
        {
            return value - basicValue;
        }
    }

    public sealed class MissionWorldIntegerAttributeWithCurrentValueStatus : MissionWorldAttributeStatus<int>
    {
        private const int DefaultCurrentValue = 0;
        
        /// <summary>
        /// Compares the attribute's current value against a fixed reference of 0: a current value
        /// of 3 yields a status of 3, and 0 removes it.
        /// </summary>
        public MissionWorldIntegerAttributeWithCurrentValueStatus(IEntityWithAttributes entity, AttributeEnum attributeCode, StatusObserver statusObserver, IGameDataManager gameDataManager) 
            : base(attributeCode, statusObserver, gameDataManager, entity.GetAttributeCurrentValue<int>(attributeCode), DefaultCurrentValue)
        {
            ProcessAttributeStatus();
        }

        protected override int GetStatusQuantity(int value, int basicValue)
        {
            return value - basicValue;
        }
    }
}
