/*
 * Exposes an entity's anti-decoration cells as an array of Cells.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityAntiDecor
    {
        Cell[] AntiDecorationCells { get; }
    }
}
