using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// For entities acting on a target, which switch state when the target leaves the action range.
    /// </summary>
    public interface IBaseTargetActionStateFactory<out TState> : IBaseActiveStateFactory<TState>, IBaseAliveStateFactory<TState>
        where TState : IState
    {
        /// <summary> Получить состояние вне зоны действия активного навыка </summary>
        TState GetOutOfActionRangeState();
    }
}
