/*
 * Carries the grid cell that changed, read-only after construction.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.EventArguments
{
    public class CellChangedEventArgs
    {
        public Cell Cell { get; }

        public CellChangedEventArgs(Cell cell)
        {
            Cell = cell;
        }
    }
}
