/*
 * Describes a card entity with its card data, optional price and use counts, enchant code,
 * behaviour flags, and change events for price, use count and enchant.
 */
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Cards;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface ICard : IEntity
    {
        ICardData CardData { get; }
        CampaignBorealUnitData CampaignBorealUnitData { get; }
        int? Price { get; }
        EnchantCode EnchantCode { get; }
        
        int? UseCount { get; }
        bool RememberUseCountDuringCampaign { get; }
        int? UseCountLeft { get; }
        bool IsFavourite { get; }
        
        bool IsStatic { get;  }
        bool IsLoop { get;  }
        bool IsEthereal { get; }

        bool IsGoldScale { get; }
        bool IsGoldMultiplier { get; }
        bool IsDeathGrow { get; }
        
        bool FreeMove { get; }
        

        /// <summary>
        /// PriceChangedEventHandler takes no arguments, so subscribers have to read Price again to
        /// get the new value.
        /// </summary>
        event PriceChangedEventHandler OnPriceChanged;
        /// <summary>
        /// UseCountChangedEventHandler passes the previous use count, which may be null.
        /// </summary>
        event UseCountChangedEventHandler OnUseCountChanged;
        event EnchantAddedEventHandler OnEnchantChanged;

    }
}
