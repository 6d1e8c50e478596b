/*
 * Adds a stunned state to the inherited dead and waiting-to-resurrect states; TState is covariant.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IBaseActiveStateFactory<out TState>: IBaseAliveStateFactory<TState> where TState : IState
    {
        TState GetStunnedState();
    }
}
