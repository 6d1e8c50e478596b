/*
 * States a stunned entity can move to: active once the stun ends, or the inherited dead and
 * waiting-to-resurrect states.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IBaseStunnedStateFactory<out TState>:
        IBaseAliveStateFactory<TState>
        where TState : IState
    {
        /// <summary> Получить состояние сброса стана </summary>
        TState GetActiveState();
    }
}
