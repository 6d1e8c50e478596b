/*
 * Declares a boreal product that names a weapon by code, title, image and description.
 */
namespace Orx.Core.Domain.BorealProducts
{
    public interface IBorealWeaponProduct: IBorealProduct
    {
        string WeaponCode { get; }
        string WeaponTitle { get; }
        string WeaponImage { get;  }
        string WeaponDescription { get;  }
    }
}
