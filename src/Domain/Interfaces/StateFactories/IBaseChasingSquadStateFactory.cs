using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// Adds squad target chasing to the general chasing states.
    /// </summary>
    public interface IBaseChasingSquadStateFactory<out TState> : 
        IBaseChasingStateFactory<TState>
        where TState : IState
    {
        /// <summary> Получить состояние погони за целью </summary>
        TState GetChasingTargetState();
    }
}
