/*
 * Event payload for a mission messenger, carrying the grid cell whose anti-decoration was removed.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.EventArguments
{
    public class AntiDecorationRemovedEventArgs : IEventArgs
    {
        public Cell Cell { get; }
        
        public AntiDecorationRemovedEventArgs(Cell cell)
        {
            Cell = cell;
        }
    }
}
