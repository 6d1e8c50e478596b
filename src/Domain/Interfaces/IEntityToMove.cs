/*
 * Receives notifications of a location point and of a changed cell block.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityToMove
    {
        void LocationChanged(Point location);
        void PositionBlockOnCellChanged(Cell cell);
    }
}
