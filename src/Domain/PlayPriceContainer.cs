/*
 * Holds the price to play something, an amount of gold and an item type, both fixed at
 * construction.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class PlayPriceContainer
    {
        public int GoldPrice { get; }
        public ItemType ItemPrice { get; }

        public PlayPriceContainer(int goldPrice, ItemType itemPrice)
        {
            GoldPrice = goldPrice;
            ItemPrice = itemPrice;
        }
    }
}
