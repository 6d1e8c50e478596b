/*
 * Chooses what a boreal unit may buy. Every candidate passes the same gate: the cell can be
 * reserved, the price is within the unit's CollectedSouls and the product's own IsSuitable accepts
 * the unit, while weapons must also cost more than the weapon the unit holds. CanBuyAnythingElse
 * returns the first acceptable cell of one shop, and the TryGetBest methods rank the cells of an
 * IBorealShopService: the priciest weapon or polish, or the heal potion chosen through
 * IsPreferableTo.
 */
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Helpers
{
    public static class BorealShoppingHelper
    {
        /// <summary>
        /// Walks ProductCells in array order and returns the first acceptable cell for its product
        /// kind; cells of any other product type are skipped, and productCell stays null when
        /// nothing qualifies.
        /// </summary>
        public static bool CanBuyAnythingElse(IBorealShop shop, IBorealUnit unit, int currentWeaponPrice,
            out IBorealShopProductCell<IBorealProduct> productCell)
        {
            productCell = null;
            for (int j = 0; j < shop.ProductCells.Length; j++)
            {
                IBorealShopProductCell<IBorealProduct> cell = shop.ProductCells[j];
                // Cells not yet produced or not reservable are dropped before any type check.
                if (cell.State != ShopCellState.Produced ||
                    !cell.CanBeReserved)
                {
                    continue;
                }

                if (cell is IBorealShopProductCell<IBorealWeaponProduct> weaponPrCell)
                {
                    if (!WeaponIsSuitableForSale(weaponPrCell, unit, currentWeaponPrice))
                    {
                        continue;
                    }

                    productCell = weaponPrCell;
                    return true;
                }

                if (cell is IBorealShopProductCell<IBorealPolishProduct> polishPrCell)
                {
                    if (!PolishIsSuitableForSale(polishPrCell, unit))
                    {
                        continue;
                    }

                    productCell = polishPrCell;
                    return true;
                }

                if (cell is IBorealShopProductCell<IBorealHealPotionProduct> healPotionPrCell)
                {
                    if (!HealPotionIsSuitableForSale(healPotionPrCell, unit))
                    {
                        continue;
                    }

                    productCell = healPotionPrCell;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the most expensive suitable weapon; on equal prices the cell met first stays,
        /// because only a strictly higher price replaces it. Affordability is judged from
        /// borealUnit.CollectedSouls.
        /// </summary>
        public static bool TryGetBestWeaponProductCell(int collectedSouls, int currentWeaponPrice, string[] callerTags,
            IBorealShopService borealShopService,
            out IBorealShopProductCell<IBorealWeaponProduct> bestWeaponCell, IBorealUnit borealUnit)
        {
            bestWeaponCell = null;
            foreach (var weaponCell in borealShopService.WeaponProductCells)
            {
                if (WeaponIsSuitableForSale(weaponCell, borealUnit, currentWeaponPrice))
                {
                    if (bestWeaponCell == null || bestWeaponCell.Product.Price < weaponCell.Product.Price)
                    {
                        bestWeaponCell = weaponCell;
                    }
                }
            }

            return bestWeaponCell != null;
        }

        /// <summary>
        /// Same ranking as weapons: the priciest suitable polish, the first one kept on ties, with
        /// no minimum price.
        /// </summary>
        public static bool TryGetBestPolishProductCell(int collectedSouls,
            string[] callerTags,
            IBorealShopService borealShopService,
            out IBorealShopProductCell<IBorealPolishProduct> result,
            IBorealUnit borealUnit)
        {
            result = null;
            foreach (var polishCell in borealShopService.PolishProductCells)
            {
                if (PolishIsSuitableForSale(polishCell, borealUnit))
                {
                    if (result == null || result.Product.Price < polishCell.Product.Price)
                    {
                        result = polishCell;
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Splits suitable potions into those restoring at most DesirableHealPotionRestoreAmount
        /// and those restoring more, and keeps the preferred cell of each group. Example: desired
        /// 50 with potions of 30, 50 and 80 picks the 50; with only 80 and 120 on offer it picks
        /// the 120, since IsPreferableTo favours the larger heal in both groups.
        /// </summary>
        public static bool TryGetBestHealPotionProductCell(IBorealShopService borealShopService,
            IBorealUnit borealUnit,
            out IBorealShopProductCell<IBorealHealPotionProduct> bestHealPotionCell)
        {
            IBorealShopProductCell<IBorealHealPotionProduct> healPotionCell = null;
            IBorealShopProductCell<IBorealHealPotionProduct> strongHealingPotionCell = null;

            int desirableHealthToRestore = borealUnit.DesirableHealPotionRestoreAmount;
            foreach (var potionCell in borealShopService.HealPotionProductCells)
            {
                if (!HealPotionIsSuitableForSale(potionCell, borealUnit))
                {
                    continue;
                }

                if (potionCell.Product.BorealHealPotion.HealthToRestore <= desirableHealthToRestore)
                {
                    if (potionCell.IsPreferableTo(healPotionCell))
                    {
                        healPotionCell = potionCell;
                    }
                }
                else if (potionCell.IsPreferableTo(strongHealingPotionCell))
                {
                    strongHealingPotionCell = potionCell;
                }
            }

            // The stronger group is only a fallback, used when no potion fits within the desired
            // amount.
            bestHealPotionCell = healPotionCell ?? strongHealingPotionCell;
            return bestHealPotionCell != null;
        }

        /// <summary>
        /// The price must be strictly above currentWeaponPrice, so an equal-priced weapon never
        /// counts as an upgrade.
        /// </summary>
        private static bool WeaponIsSuitableForSale(
            IBorealShopProductCell<IBorealWeaponProduct> weaponProductCell,
            IBorealUnit borealUnit,
            int currentWeaponPrice)
        {
            return weaponProductCell.CanBeReserved &&
                   ProductIsSuitable(weaponProductCell.Product, borealUnit) &&
                   weaponProductCell.Product.Price > currentWeaponPrice;
        }

        private static bool PolishIsSuitableForSale(
            IBorealShopProductCell<IBorealPolishProduct> polishProductCell,
            IBorealUnit borealUnit)
        {
            return polishProductCell.CanBeReserved &&
                   ProductIsSuitable(polishProductCell.Product, borealUnit);
        }

        private static bool HealPotionIsSuitableForSale(
            IBorealShopProductCell<IBorealHealPotionProduct> healPotionProductCell,
            IBorealUnit borealUnit)
        {
            return healPotionProductCell.CanBeReserved &&
                   ProductIsSuitable(healPotionProductCell.Product, borealUnit);
        }

        /// <summary>
        /// A price equal to CollectedSouls is still affordable.
        /// </summary>
        private static bool ProductIsSuitable(IBorealProduct product, IBorealUnit borealUnit)
        {
            return product.Price <= borealUnit.CollectedSouls && product.IsSuitable(borealUnit);
        }

        /// <summary>
        /// Any cell beats null, a larger HealthToRestore wins, and on equal healing the strictly
        /// cheaper cell wins; equal heal and price returns false, so the cell already held is kept.
        /// </summary>
        private static bool IsPreferableTo(
            this IBorealShopProductCell<IBorealHealPotionProduct> firstPotionCell,
            IBorealShopProductCell<IBorealHealPotionProduct> secondPotionCell)
        {
            if (secondPotionCell == null)
            {
                return true;
            }

            if (firstPotionCell.Product.BorealHealPotion.HealthToRestore >
                secondPotionCell.Product.BorealHealPotion.HealthToRestore)
            {
                return true;
            }

            return firstPotionCell.Product.BorealHealPotion.HealthToRestore ==
                   secondPotionCell.Product.BorealHealPotion.HealthToRestore &&
                   firstPotionCell.Product.Price < secondPotionCell.Product.Price;
        }
    }
}
