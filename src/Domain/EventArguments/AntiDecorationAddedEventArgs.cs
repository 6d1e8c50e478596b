/*
 * Event payload for a mission messenger, carrying the grid cell where an anti-decoration was
 * added.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.EventArguments
{
    public class AntiDecorationAddedEventArgs : IEventArgs
    {
        public Cell Cell { get; }

        public AntiDecorationAddedEventArgs(Cell cell)
        {
            Cell = cell;
        }
    }
}
