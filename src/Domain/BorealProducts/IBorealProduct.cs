/*
 * Declares the shared boreal product shape: type, price, production time in seconds, cooldown icon
 * and a per-unit suitability check.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.BorealProducts
{
    public interface IBorealProduct : IEntity
    {
        BorealProductType Type { get; }

        int Price { get; }

        int ProductionTimeSec { get; }

        string ProductCooldownIcon { get; }

        bool IsSuitable(IBorealUnit unit);
    }
}
