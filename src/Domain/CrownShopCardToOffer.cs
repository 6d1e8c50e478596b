/*
 * A card offered for crowns. Its price is fixed at construction from the card's rarity through the
 * global settings, and a sold flag can only be set to true.
 */
using System;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
	public class CrownShopCardToOffer : BaseEntity
	{
		public CardModel CardModel { get; }
		public int CrownPrice { get; }
		public bool IsSold { get; private set; }

		public CrownShopCardToOffer(CardModel cardModel, bool isSold = false)
		{
			CardModel = cardModel;
			CrownPrice = GetCardCost(cardModel.CardRareType);
			IsSold = isSold;
		}

		static int GetCardCost(CardRareType cardRareType)
		{
			switch (cardRareType)
			{
				case CardRareType.Common: return GameDataManager.Instance.Settings.CommonCardCrownsCost;
				case CardRareType.Rare: return GameDataManager.Instance.Settings.RareCardCrownsCost;
				case CardRareType.Legendary: return GameDataManager.Instance.Settings.LegendaryCardCrownsCost;

				// Any other rarity throws, so such cards cannot be offered.
				default: throw new ArgumentOutOfRangeException(nameof(cardRareType), cardRareType, null);
			}
		}

		/// <summary>
		/// There is no way to undo a sale.
		/// </summary>
		public void Sold()
		{
			IsSold = true;
		}
	}
}
