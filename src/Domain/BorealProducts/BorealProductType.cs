/*
 * Lists the three boreal product kinds, matching the weapon, heal potion and polish product
 * interfaces.
 */
namespace Orx.Core.Domain.BorealProducts
{
    public enum BorealProductType
    {
        Weapon,
        HealPotion,
        Polish
    }
}
