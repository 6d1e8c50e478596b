/*
 * Applies the enchant named by the "EnchantCode" setting to weapon cards in hand that have no
 * enchant yet. The cards are chosen at random, up to the base class's CardsCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class EnchantWeaponSpell : BaseModifyHandCardSpell
    {
        public const string SettingsEnchantCodeKey = "EnchantCode";
        private readonly EnchantCode _enchantCode;

        public EnchantWeaponSpell(SpellModel spellModel) : base(spellModel)
        {
            // The code is parsed in the constructor, so an unrecognised code fails when the spell
            // is created, not when it runs.
            _enchantCode = ParseSpellSettingsEnum<EnchantCode>(spellModel, SettingsEnchantCodeKey);
        }

        protected override IEnumerable<MissionCard> GetCardsToModify(IMissionDataManager missionDataManager)
        {
            var iterator = GetCardsInHandOfType(CardType.Weapon, missionDataManager)
                .Where(x => x.EnchantCode == EnchantCode.Undefined);

            return iterator;
        }

        protected override void ModifyCard(MissionCard missionCard)
        {
            missionCard.Enchant(_enchantCode);
        }

        /// <summary>
        /// Uses a case-sensitive Enum.TryParse. If parsing fails it throws NotSupportedException,
        /// naming the spell code and the settings key.
        /// </summary>
        private static T ParseSpellSettingsEnum<T>(SpellModel spellModel, string settingsKey) where T : struct, Enum
        {
            if (Enum.TryParse(spellModel.Settings[settingsKey], out T result))
            {
                return result;
            }

            throw new NotSupportedException($"Spell {spellModel.Code}: has not supported {settingsKey} key");
        }
    }
}
