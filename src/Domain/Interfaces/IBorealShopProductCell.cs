/*
 * Describes one product slot of a shop, with a product, a ShopCellState and reservation by
 * customer Guid.
 */
using System;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// The out modifier lets a cell of a more derived reference product type be used as
    /// IBorealShopProductCell&lt;IBorealProduct&gt;.
    /// </summary>
    public interface IBorealShopProductCell<out TProduct> where TProduct : IBorealProduct
    {
        TProduct Product { get; }
        IBorealShop Shop { get; }
        ShopCellState State { get; }
        bool CanBeReserved { get; }
        event EventHandler OnStateChanged;
        void Produce();
        void Reserve(Guid reserveForEntityId);
        void CancelReserve(Guid customerEntityId);
        void Buy(Guid customerEntityId);
        void OnUpdate(float gameSpeed, float deltaTime);
        void StartProduce();
    }
}
