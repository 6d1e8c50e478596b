/*
 * Extends a tile building with its Road structure value.
 */
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IRoadPart : ITileBuilding
    {
        Road Structure { get; }
    }
}
