/*
 * From waiting to resurrect, the only state this factory supplies is the alive one.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IBaseWaitingToResurrectStateFactory<out TState> where TState : IState
    {
        TState GetAliveState();
    }
}
