/*
 * Reports a state transition; OldState is the previous state and State the new one, in constructor
 * order.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class StateChangedEventArgs
    {
        public IState OldState { get; }

        public IState State { get; }

        public StateChangedEventArgs(IState oldState, IState state)
        {
            OldState = oldState;
            State = state;
        }
    }
}
