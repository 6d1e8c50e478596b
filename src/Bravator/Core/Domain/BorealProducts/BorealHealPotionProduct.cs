using System;
using JetBrains.Annotations;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain.BorealProducts
{
    public interface IBorealHealPotionProduct : IBorealProduct
    {
        BorealHealPotion BorealHealPotion { get; }
    }

    public class BorealHealPotionProduct : BaseBorealProduct, IBorealHealPotionProduct
    {
        public BorealHealPotion BorealHealPotion { get; }

        public BorealHealPotionProduct([NotNull] IBorealProductModel productModel, [NotNull] IGameDataManager gameDataManager) : base(productModel)
        {
            var potionCode = productModel.Settings["PotionCode"];
            // Throws through the settings lookup if "PotionCode" is missing.
            BorealHealPotion = new BorealHealPotion(gameDataManager.BorealPotions.GetItem(potionCode));
        }

        public bool IsSuitable(IBorealUnit unit)
        {
            // Offered only while the unit has a free potion slot.
            return unit.EquippedHealPotions.Count < unit.MaxEquippedHealPotionCount;
        }
    }
}
