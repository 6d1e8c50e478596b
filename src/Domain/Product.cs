/*
 * A shop offer of one card at a price, with an id that is kept across saves. New products get a
 * fresh Guid and the card's corruption price, while saved ones restore their id, price and sold
 * flag.
 */
using System;
using Orx.Core.GameData;
using Orx.Core.SaveData.Models;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    public class Product
    {
        /// <summary>
        /// Unique identification of product (for saves)
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Card Model for purchase
        /// </summary>
        public CardModel CardModel { get; }

        /// <summary>
        /// Purchase price
        /// </summary>
        public int Price { get; }

        /// <summary>
        /// The flag shows that purchase was purchased.
        /// </summary>
        public bool IsSold { get; private set; }

        internal Product(IGameDataManager gameDataManager, string cardCode)
            : this(gameDataManager, Guid.NewGuid(), cardCode, null, false)
        { }

        internal Product(IGameDataManager gameDataManager, ShopProductSaveModel shopSaveProduct)
            : this(gameDataManager, shopSaveProduct.Id, shopSaveProduct.CardCode, shopSaveProduct.Price, shopSaveProduct.IsSold)
        { 
        }

        private Product(IGameDataManager gameDataManager, Guid id, string cardCode, int? price = null, bool isSold = false)
        {
            Id = id;
            CardModel = gameDataManager.Cards.GetItem(cardCode);
            // A saved price is kept even if the card's current corruption price differs; only a
            // null price falls back to CorruptionPrice.
            Price = price ?? CardModel.CorruptionPrice;
            IsSold = isSold;
        }

        /// <summary>
        /// The sold flag is not checked first, so calling Buy again raises OnSold again.
        /// </summary>
        internal void Buy()
        {
            IsSold = true;
            OnSold?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler OnSold;
    }
}
