/*
 * Plain, immutable pair of a commander card code and a map point, with no event code or base
 * class.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.EventArguments {
    public class CommanderReturnEventArgs {
        public string CommanderCardCode { get; }
        public Point Location { get; }

        public CommanderReturnEventArgs(string commanderCardCode, Point location) {
            CommanderCardCode = commanderCardCode;
            Location = location;
        }
    }
}
