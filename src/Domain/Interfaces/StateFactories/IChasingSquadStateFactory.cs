/*
 * Standalone factory that supplies only the chasing-squad state and inherits nothing.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IChasingSquadStateFactory<out TState> where TState : IState
    {
        TState GetChasingSquadState();
    }
}
