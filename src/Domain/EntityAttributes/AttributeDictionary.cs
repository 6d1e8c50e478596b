/*
 * Stores at most one IEntityAttribute per AttributeEnum in a fixed array indexed by the enum's
 * integer value, so lookups need no hashing. Add writes a slot and rebuilds the ExistingKeys
 * snapshot, which lists the occupied keys in ascending enum order.
 */
using System;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;

namespace Orx.Core.Domain.EntityAttributes
{
    public class AttributeDictionary
    {
        /// <summary>
        /// The size comes from the static count below. Static initializers run before any instance
        /// exists, so this array gets the full length even though it is declared first.
        /// </summary>
        private readonly IEntityAttribute[] _items = new IEntityAttribute[_maxAttributesCount];

        /// <summary>
        /// Assumes AttributeEnum values run contiguously from 0. Any value at or above the name
        /// count would index past the array.
        /// </summary>
        private static readonly int _maxAttributesCount = Enum.GetNames(typeof(AttributeEnum)).Length;

        private int _length;

        private AttributeEnum[] _existingKeys = Array.Empty<AttributeEnum>();

        public AttributeEnum[] ExistingKeys => _existingKeys;

        /// <summary>
        /// A null slot means the key is absent. Keys are cast straight to indices, so an
        /// out-of-range value throws instead of returning false.
        /// </summary>
        public bool TryGetValue(AttributeEnum key, out IEntityAttribute entityAttribute) {
            entityAttribute = this._items[(int)key];
            
            return entityAttribute != null;
        }

        public void Add(AttributeEnum key, IEntityAttribute value) {
            this._items[(int)key] = value;
            this._length++;

            _existingKeys = GenerateExistingKeys();
        }

        public IEntityAttribute this[AttributeEnum key] {
            get {
                IEntityAttribute item = this._items[(int)key];
                if (item ==  null) throw new KeyNotFoundException();
                return item;
            }
        }

        public bool ContainsKey(AttributeEnum key) {
            return this._items[(int)key] != null;
        }
        
        private AttributeEnum[] GenerateExistingKeys() {
            var result = new AttributeEnum[this._length];
            var idx = 0;

            for (int i = 0; i < _maxAttributesCount; i++) {
                if (_items[i] != null) {
                    result[idx] = (AttributeEnum)i;
                    idx++;
                }
            }
            
            return result;
        }
    }
}
