/*
 * Aggregates the no-path, squad-chasing and chasing-squad factories and adds an approaching state;
 * one TState type serves every inherited getter.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IBaseOrxNoPathStateFactory<out TState>:
        IBaseNoPathStateFactory<TState>,
        IBaseChasingSquadStateFactory<TState>,
        IChasingSquadStateFactory<TState>
        where TState : IState
    {
        TState GetApproachingState();
    }
}
