/*
 * Describes a shop tied to a trading post, with an array of product cells, a call to start
 * production and a call to sell a product.
 */
using Orx.Core.Domain.BorealProducts;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IBorealShop
    {
        bool IsAlive { get; }
        ITradingPost TradingPost { get; }
        IBorealShopProductCell<IBorealProduct>[] ProductCells { get; }
        void TryStartProduceProduct();
        void SellProduct(IBorealProduct product);
    }
}
