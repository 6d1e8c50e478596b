/*
 * Manages a Boreal unit's soul balance and its shopping: reserving a single product cell, then
 * either buying it or cancelling the reservation. A reservation prefers a weapon, then a heal
 * potion, then a polish, each chosen by BorealShoppingHelper. Its inputs are the shop service, the
 * soul balance, the price of the current weapon and the unit's tags. After the reserved product is
 * bought, the unit keeps reserving and buying in the same shop while the helper finds something
 * else. BuyReservedProduct and CancelReservedProduct use the reserved cell without a null check,
 * so a successful TryReserveProduct must come first.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.BorealProducts;
    using Orx.Core.Domain.Helpers;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Services;
    using Orx.Core.GameData;
    using Orx.Core.GameData.Models;
    using Orx.Core.Utils;
    using System;
    using Orx.Core.Domain.Units;

    public class ShopCustomerBlock
    {
        private readonly IBorealShopService _borealShopService;
        private readonly IBorealUnit _borealUnit;
        private IBorealShopProductCell< IBorealProduct> _reservedProductCell;
        private int _collectedSouls;
        /// <summary>
        /// Price of the weapon currently held. It starts at the price of the first product whose
        /// WeaponCode setting matches the initial weapon code, stays 0 when there is no code or no
        /// match, and is updated on each weapon purchase.
        /// </summary>
        private int _currentWeaponPrice;

        public int CollectedSouls => _collectedSouls;
        
        public ShopCustomerBlock(IBorealUnit borealUnit, int collectedSouls, string weaponCode, IGameDataManager gameDataManager, IBorealShopService borealShopService)
        {
            _borealShopService = borealShopService;
            _borealUnit = borealUnit;
            _collectedSouls = collectedSouls;
            if (!string.IsNullOrEmpty(weaponCode))
            {
                foreach (var kvp in gameDataManager.BorealProducts.Items)
                {
                    var productModel = kvp.Value;
                    if (productModel.Settings.TryGetValue("WeaponCode", out var code))
                    {
                        if (code == weaponCode)
                        {
                            _currentWeaponPrice = productModel.Price;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Positive amounts are added and reported to the unit, zero is ignored, and negative
        /// amounts are only logged, leaving the balance unchanged.
        /// </summary>
        public void CollectSouls(int souls)
        {
            if (souls > 0)
            {
                _collectedSouls += souls;
                _borealUnit.SoulsCountAdded(souls);
            }
            else if (souls < 0)
            {
                UnityConsole.LogError($"{nameof(ShopCustomerBlock)} - {nameof(CollectSouls)}: Attempt to collect negative amount of souls. Value must be positive. " +
                                      $"UnitId:{_borealUnit.Id}, Value:{souls}");
            }
        }

        public bool TryReserveProduct(out IBorealShop shopWithReservedProduct)
        {
            shopWithReservedProduct = null;//default
            
            // With no souls, the shop search is skipped entirely.
            if (_collectedSouls == 0)
            {
                return false;//quick exit
            }
            
            if(TryGetProductCellToReserve(out var productCellToReserve, _borealUnit))
            {
                // The reservation is keyed by the unit's Id, and the same Id is used later to buy
                // or cancel.
                productCellToReserve.Reserve(_borealUnit.Id);
                _reservedProductCell = productCellToReserve;
                shopWithReservedProduct = productCellToReserve.Shop;
                return true;
            }
            //can't buy anything
            return false;
            
        }

        public void BuyReservedProduct()
        {
            _reservedProductCell.Buy(_borealUnit.Id);
            PurchaseProduct(_reservedProductCell.Product);

            // Any extra purchases happen before the reserved reference is cleared; they reserve
            // and buy the helper's cells directly and never touch _reservedProductCell.
            TryBuyAnythingElse(_reservedProductCell.Shop);


            _reservedProductCell = null;
        }

        private void TryBuyAnythingElse(IBorealShop shop)
        {
            if (_collectedSouls == 0)
                return;//quick exit

            // Each pass spends souls and may raise _currentWeaponPrice, and both new values feed
            // the next helper call; the loop ends only when the helper finds nothing more.
            while (BorealShoppingHelper.CanBuyAnythingElse(shop, _borealUnit, _currentWeaponPrice, out var productCellToReserve))
            {
                productCellToReserve.Reserve(_borealUnit.Id);
                productCellToReserve.Buy(_borealUnit.Id);
                PurchaseProduct(productCellToReserve.Product);
            }
        }

        public void CancelReservedProduct()
        {
            _reservedProductCell.CancelReserve(_borealUnit.Id);
            _reservedProductCell = null;
        }

        /// <summary>
        /// Priority order: the first helper that finds a cell wins, so when a suitable weapon
        /// exists, potions and polishes are not considered.
        /// </summary>
        private bool TryGetProductCellToReserve(out IBorealShopProductCell<IBorealProduct> productCellToReserve, IBorealUnit borealUnit)
        {
            productCellToReserve = null;
            
            if (BorealShoppingHelper.TryGetBestWeaponProductCell(_collectedSouls, _currentWeaponPrice, _borealUnit.Tags, _borealShopService, out var weaponCell, borealUnit))
            {
                productCellToReserve = weaponCell;
            }
            else if(BorealShoppingHelper.TryGetBestHealPotionProductCell(_borealShopService, borealUnit, out var healCell))
            {
                productCellToReserve = healCell;
            }
            else if(BorealShoppingHelper.TryGetBestPolishProductCell(_collectedSouls, _borealUnit.Tags, _borealShopService, out var polishCell, borealUnit))
            {
                productCellToReserve = polishCell;
            }

            return productCellToReserve != null;
        }

        private void PurchaseProduct(IBorealProduct product)
        {
            // Souls are deducted before the product is applied, including for a product type that
            // then throws in the default branch.
            SpendSouls(product.Price);
            
            switch (product.Type)
            {
                case BorealProductType.Weapon:{
                    var weaponProduct = (IBorealWeaponProduct)product;
                    _borealUnit.EquipWeapon(weaponProduct.WeaponCode);
                    // Records the new weapon's price so that later weapon searches compare against
                    // it.
                    _currentWeaponPrice = weaponProduct.Price;
                    break;}
                case BorealProductType.Polish:{
                    var polishProduct = (IBorealPolishProduct)product;
                    _borealUnit.AddPerk(polishProduct.Perk);
                    break;}
                case BorealProductType.HealPotion:{
                    var healProduct = (IBorealHealPotionProduct)product;
                    _borealUnit.EquipPotion(healProduct);
                    break;}
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Subtracts positive amounts and clamps at zero with an error log; for example, a balance
        /// of 3 and a price of 5 logs an error and leaves 0. Negative amounts are only logged, and
        /// zero does nothing.
        /// </summary>
        private void SpendSouls(int souls)
        {
            if (souls > 0)
            {
                var newValue = _collectedSouls - souls;
                if (newValue < 0)
                {
                    UnityConsole.LogError($"{nameof(ShopCustomerBlock)} - {nameof(SpendSouls)}: Attempt to set {nameof(_collectedSouls)} to negative value. Value must be positive. " +
                                          $"UnitId:{_borealUnit.Id}, Value:{souls}");
                    newValue = 0;
                }

                _collectedSouls = newValue;
            }
            else if (souls < 0)
            {
                UnityConsole.LogError($"{nameof(ShopCustomerBlock)} - {nameof(SpendSouls)}: Attempt to spend negative amount of souls. Value must be positive. " +
                                      $"UnitId:{_borealUnit.Id}, Value:{souls}");
            }
        }
    }
}
