/*
 * Declares a boreal product that carries a BorealHealPotion.
 */
namespace Orx.Core.Domain.BorealProducts
{
    public interface IBorealHealPotionProduct : IBorealProduct
    {
        BorealHealPotion BorealHealPotion { get; }
    }
}
