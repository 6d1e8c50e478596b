/*
 * Stores elemental damage multipliers keyed by attacker element, attacker level and defender
 * element, and answers lookups for them. The constructor packs each model's three values into one
 * integer key; duplicates are logged and the first model with that key is kept. Only
 * GetDamageMultiplier and Validate serve data. The Guid lookups, ResetLocalizationCache and Items
 * throw NotSupportedException, and so does Values, which reads Items.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.GameData.Factories
{
    public class ElementPowerGameDataFactory : IGameDataFactory<ElementPowerModel, Guid>
    {
        public IEnumerable<ElementPowerModel> Values => Items.Values;
        public Dictionary<Guid, ElementPowerModel> Items => throw new NotSupportedException();

        private readonly Dictionary<int, int> _damageMultipliers = new Dictionary<int, int>();
        /// <summary>
        /// Kept whole, rejected duplicates included, so Validate reaches every model and not just
        /// the keyed ones.
        /// </summary>
        private readonly ElementPowerModel[] _elementPowers;

        public ElementPowerGameDataFactory(ElementPowerModel[] elementPowers)
        {
            _elementPowers = elementPowers;
            foreach (ElementPowerModel item in elementPowers)
            {
                try
                {
                    // Add throws ArgumentException on a repeated key; catching it here lets
                    // loading continue with the first entry.
                    _damageMultipliers.Add(GetKey(item), item.DamageMultiplier);
                }
                catch (ArgumentException)
                {
                    Debug.LogError(
                        $"{GetType().Name}: Please delete DUPLICATES: Defender={item.Defender}, " +
                        $"Attacker={item.Attacker}, AttackerLevel={item.AttackerLevel}");
                }
            }
        }

        public int GetDamageMultiplier(ElementCode attacker, int attackerLevel, ElementCode defender)
        {
            int key = GetKey(attacker, attackerLevel, defender);

            // A combination with no entry defaults to 100.
            if (!_damageMultipliers.TryGetValue(key, out int damageMultiplier))
                damageMultiplier = 100;

            return damageMultiplier;
        }

        public ElementPowerModel GetItem(Guid code)
        {
            throw new NotSupportedException();
        }

        public bool HasItem(Guid code)
        {
            throw new NotSupportedException();
        }

        public bool TryGetItem(Guid code, out ElementPowerModel item)
        {
            throw new NotSupportedException();
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            throw new NotSupportedException();
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Validates every model passed to the constructor.
            foreach (ElementPowerModel itemsValue in _elementPowers)
            {
                itemsValue.Validate(gameDataManager);
            }
        }

        private static int GetKey(ElementPowerModel elementPowerModel)
        {
            return GetKey(elementPowerModel.Attacker, elementPowerModel.AttackerLevel, elementPowerModel.Defender);
        }

        private static int GetKey(ElementCode attacker, int attackerLevel, ElementCode defender)
        {
            // Packs the three values into decimal places. For example, attacker 2, level 1 and
            // defender 3 give key 213.
            return ((int) attacker) * 100 + attackerLevel * 10 + ((int) defender);
        }
    }
}
