/*
 * Disposable boreal shop service that exposes product cells for three product kinds, weapons,
 * polishes and heal potions, as enumerables, along with the shops keyed by Guid.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Buildings;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Services
{
    public interface IBorealShopService : IDisposable
    {
        IEnumerable<IBorealShopProductCell<IBorealWeaponProduct>> WeaponProductCells { get; }
        IEnumerable<IBorealShopProductCell<IBorealPolishProduct>> PolishProductCells { get; }
        IEnumerable<IBorealShopProductCell<IBorealHealPotionProduct>> HealPotionProductCells { get; }
        Dictionary<Guid, IBorealShop> Shops { get; }
    }
}
