using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// States needed by any chasing entity: fighting, no enemy, no path, plus stun and death from
    /// the base.
    /// </summary>
    public interface IBaseChasingStateFactory<out TState> : IBaseActiveStateFactory<TState>
        where TState : IState
    {
        /// <summary> Получить боевое состояние </summary>
        TState GetFightingState();

        /// <summary> Получить состояние при отсутствии цели </summary>
        TState GetStateOnNoEnemy();

        /// <summary> Получить состояние при отсутствии прохода </summary>
        TState GetNoPathState();
    }
}
