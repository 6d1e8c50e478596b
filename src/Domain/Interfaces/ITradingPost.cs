/*
 * Extends a tile building with trading post path cells and a flag for whether the trading post is
 * active.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Interfaces
{ public interface ITradingPost : ITileBuilding
    {
        HashSet<Cell> TradingPostPathCells { get; }
        bool TradingPostIsActive { get; }
    }
}
