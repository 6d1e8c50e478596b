/*
 * Equips the target camp with the weapon named in the spell's "WeaponCode" setting, optionally
 * together with a perk taken from the card's enchant. Only the SpeedDemons and ImbueFlame enchants
 * are looked up. For these two, the enchant model's "PerkCode" setting, when present, is resolved
 * through the perk service and passed along with the weapon.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class ChangeWarriorModelSpell : BaseTransaction
    {
        private readonly EnchantCode _cardEnchant;
        private readonly SpellModel _spellModel;
        private readonly Camp _camp;

        public ChangeWarriorModelSpell(SpellModel spellModel, Camp spellTarget, EnchantCode cardEnchant)
        {
            _spellModel = spellModel;
            _cardEnchant = cardEnchant;
            _camp = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue,
            List<IMissionEventArgs> messageOutbox)
        {
            var weaponCode = _spellModel.Settings["WeaponCode"];

            // A null or empty code stops the spell with ApplicationException instead of adding a
            // weapon that has no code.
            if (string.IsNullOrEmpty(weaponCode))
                throw new ApplicationException($"Spell {GetType().Name} requires 'WeaponCode'!");

            // Stays null for any other enchant, or when the enchant has no PerkCode, so AddWeapon
            // then receives no buff.
            Perk weaponBuff = null;
            if (_cardEnchant == EnchantCode.SpeedDemons || _cardEnchant == EnchantCode.ImbueFlame)
            {
                var enchantModel = context.GameDataManager.Enchants.GetItem(_cardEnchant);
                if (enchantModel.Settings.TryGetValue("PerkCode", out var perkCode))
                {
                    weaponBuff = context.PerkService.GetPerk(perkCode);
                }
            }

            _camp.AddWeapon(weaponCode, weaponBuff);
            return true;
        }
    }
}
