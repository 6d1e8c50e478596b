/*
 * A product that gives a heal potion. The potion is looked up in game data by the "PotionCode"
 * setting when the product is built. A unit can take it only while it has a free potion slot.
 */
using System;
using JetBrains.Annotations;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.BorealProducts
{
    public class BorealHealPotionProduct : BaseBorealProduct, IBorealHealPotionProduct
    {
        public BorealHealPotion BorealHealPotion { get; }

        public BorealHealPotionProduct([NotNull] IBorealProductModel productModel, [NotNull] IGameDataManager gameDataManager) : base(productModel)
        {
            var potionCode = productModel.Settings["PotionCode"];
            BorealHealPotion = new BorealHealPotion(gameDataManager.BorealPotions.GetItem(potionCode));
        }

        /// <summary>
        /// A strict comparison, so a unit holding 2 of 2 potions is unsuitable and one holding 1 of
        /// 2 is suitable.
        /// </summary>
        public bool IsSuitable(IBorealUnit unit)
        {
            return unit.EquippedHealPotions.Count < unit.MaxEquippedHealPotionCount;
        }
    }
}
