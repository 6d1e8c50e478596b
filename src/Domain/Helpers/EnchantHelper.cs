/*
 * Decides which campaign cards an enchant may be applied to. GetCardsToSelect narrows the
 * campaign's card dictionary to eligible candidates. When a concrete enchant is given, it defers
 * the per-enchant rule to CanEnchant and discards its message. CanEnchant can also be called
 * directly to get the reason for a refusal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain.Helpers
{
    public static class EnchantHelper
    {
        public static SelectableCard[] GetCardsToSelect(EnchantCode enchantCode, CampaignService campaignService, HashSet<Guid> blackList = null)
        {
            // Keys are the card instance ids matched against blackList. Cards that are already
            // enchanted, advisers, curses and Orx cards are dropped, and an Undefined enchant code
            // skips the CanEnchant check, so every remaining card is offered.
            return campaignService.Campaign.Cards
                .Where(x => x.Value.EnchantCode == EnchantCode.Undefined)
                .Where(x => x.Value.CardData.CardType != CardType.Adviser)
                .Where(x => !x.Value.CardData.IsCurse)
                .Where(x => !x.Value.CardData.IsOrxCard)
                .Where(x => blackList == null || !blackList.Contains(x.Key))
                .Where(x => enchantCode == EnchantCode.Undefined || CanEnchant(x.Value, enchantCode, out _))
                .Select(x => new SelectableCard(x.Value.Code, x.Key))
                .ToArray();
        }
        
        public static bool CanEnchant(Cards.BaseCard missionCard, EnchantCode enchantCode, out string errorMessage)
        {
            errorMessage = string.Empty;
            
            // A card holds a single enchant, so any card whose EnchantCode is already set is
            // refused, whatever enchant is requested.
            if (missionCard.EnchantCode != EnchantCode.Undefined)
            {
                errorMessage = $"BaseCard: CanEnchant: Enchant has already been set {missionCard.EnchantCode}";
                return false;
            }
                
            switch (enchantCode)
            {
                // The Make enchants apply only when the card lacks the flag they would set; the
                // message is the localized text for the given key.
                case EnchantCode.MakeFavourite:
                    if (missionCard.IsFavourite)
                    {
                        errorMessage = LocalizationDataManager.Translate("Enchant_ERR_MakeFavourite_IsFavourite");
                    }
                    return ! missionCard.IsFavourite;
                case EnchantCode.MakeLoop:
                    if (missionCard.IsLoop)
                    {
                        errorMessage = LocalizationDataManager.Translate("Enchant_ERR_MakeLoop_IsLoop");
                    }
                    return ! missionCard.IsLoop;
                case EnchantCode.MakeStatic:
                    if (missionCard.IsStatic)
                    {
                        errorMessage = LocalizationDataManager.Translate("Enchant_ERR_MakeStatic_IsStatic");
                    }
                    return ! missionCard.IsStatic;
                // These two have no per-card condition beyond the card being unenchanted.
                case EnchantCode.ImbueFlame:
                case EnchantCode.SpeedDemons:
                    return true;
                case EnchantCode.DecreasePrice:
                    if (missionCard.CardData.HasXPrice)
                    {
                        errorMessage = LocalizationDataManager.Translate("Enchant_ERR_DecreasePrice_HasXPrice");
                    }
                    return ! missionCard.HasXPrice;
                // Both need a limited use count. Boreal unit cards are refused outright, and a
                // card with no UseCount value is refused with the not-exhaust message.
                case EnchantCode.AddUsages:
                case EnchantCode.RemoveExhaust:
                    if (!string.IsNullOrEmpty(missionCard.CardData.BorealUnitCode))
                    {
                        errorMessage = $"BaseCard: CanEnchant: Unable to UseCount for Boreal card!";
                        return false;
                    }
                    if (!missionCard.UseCount.HasValue)
                    {
                        errorMessage = LocalizationDataManager.Translate("Enchant_ERR_RemoveExhaust_IsNotExhaust");
                    }
                    return missionCard.UseCount.HasValue;
                // Unlisted codes, including Undefined, are refused.
                default:
                    errorMessage = $"MissionCard: CanEnchant: Enchant code {enchantCode} is not supported!";
                    return false;
            }
        }
    }
}
