/*
 * A product that grants a perk to units carrying one specific weapon. The perk and the required
 * weapon code come from the "PerkCode" and "RequiredWeaponCode" settings when the product is
 * built.
 */
using JetBrains.Annotations;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.BorealProducts
{
    public class BorealPolishProduct : BaseBorealProduct, IBorealPolishProduct
    {
        public Perk Perk { get; }
        public string RequiredWeaponCode { get; }

        public BorealPolishProduct(
            [NotNull] IBorealProductModel productModel,
            [NotNull] IPerkService perkService)
            : base(productModel)
        {
            var perkCode = productModel.Settings["PerkCode"];

            Perk = perkService.GetPerk(perkCode);
            RequiredWeaponCode = productModel.Settings["RequiredWeaponCode"];
        }

        /// <summary>
        /// The weapon check comes first, so CanAddNewPerk is called only for units that carry the
        /// required weapon.
        /// </summary>
        public bool IsSuitable(IBorealUnit unit)
        {
            return unit.WeaponCode == RequiredWeaponCode && unit.CanAddNewPerk(Perk);
        }
    }
}
