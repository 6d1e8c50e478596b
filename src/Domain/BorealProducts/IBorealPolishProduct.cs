/*
 * Declares a boreal product holding a perk and the code of the weapon it requires.
 */
namespace Orx.Core.Domain.BorealProducts
{
    public interface IBorealPolishProduct:IBorealProduct
    {
        Perk Perk { get; }
        string RequiredWeaponCode { get; }
    }
}
