/*
 * Describes a string-coded product with a type, price, production time in seconds, cooldown icon
 * and free-form string settings.
 */
using System.Collections.Generic;
using Orx.Core.Domain.BorealProducts;

namespace Orx.Core.GameData.Interfaces {
    public interface IBorealProductModel : IEntityModel, IEntityModel<string> {
        BorealProductType Type { get; }
        int Price { get; }
        int ProductionTimeSec { get; }
        string ProductCooldownIcon { get; }
        Dictionary<string, string> Settings { get; }
    }
}
