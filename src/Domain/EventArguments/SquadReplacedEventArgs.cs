/*
 * Reports a squad swap, giving both the squad being replaced and its replacement, in that
 * constructor order.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class SquadReplacedEventArgs
    {
        public ISquad OldSquad { get; }

        public ISquad NewSquad { get; }

        public SquadReplacedEventArgs(ISquad oldSquad, ISquad newSquad)
        {
            OldSquad = oldSquad;
            NewSquad = newSquad;
        }
    }
}
