using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// Covariant (out): a factory of a derived state type can be used wherever a factory of a base
    /// state type is expected.
    /// </summary>
    public interface IBaseAliveStateFactory<out TState> where TState : IState
    {
        /// <summary> Получить состояние смерти </summary>
        TState GetDeadState();

        /// <summary> Получить состояние ожидания перед воскрешением </summary>
        TState GetWaitingToResurrectState();
    }
}
