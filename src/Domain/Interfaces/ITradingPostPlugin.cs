/*
 * Extends an active plugin with a set of trading post path cells.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Plugins;

namespace Orx.Core.Domain.Interfaces
{
    public interface ITradingPostPlugin : IActivePlugin
    {
        HashSet<Common.Cell> TradingPostPathCells { get; }
    }
}
