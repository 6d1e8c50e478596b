using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// Gives the state to return to once an entity leaves the dead state.
    /// </summary>
    public interface IBaseDeadStateFactory<out TState> where TState : IState
    {
        /// <summary> Получить состояние ожидания перед воскрешением </summary>
        TState GetAliveState();
    }
}
