/*
 * Exposes an entity's path cells as a set of Cells.
 */
using System.Collections.Generic;
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IPathTarget : IEntity
    {
        HashSet<Cell> PathCells { get; }
    }
}
