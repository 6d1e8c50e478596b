using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// Adds a no-target state for entities chasing one specific target.
    /// </summary>
    public interface IBaseChasingTargetStateFactory<out TState> : IBaseChasingStateFactory<TState>
        where TState : IState
    {
        /// <summary> Получить состояние при отсутствии цели </summary>
        TState GetNoTargetState();
    }
}
