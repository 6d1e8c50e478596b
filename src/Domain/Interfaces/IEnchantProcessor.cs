/*
 * Applies an enchant code to a campaign card identified by Guid, and supplies translation and icon
 * strings for the action.
 */
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEnchantProcessor
    {
        string CardSelectActionTranslation { get; }
        string CardSelectActionIcon { get; }
        
        void EnchantCard(Guid campaignCardId, EnchantCode enchantCode);
    }
}
