using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// The states an approaching orx can turn to: fighting, chasing a target or a squad, or no
    /// path.
    /// </summary>
    public interface IBaseOrxApproachingStateFactory<out TState> :
        IBaseChasingSquadStateFactory<TState>,
        IChasingSquadStateFactory<TState>
        where TState : IState
    {
    }
}
