using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    /// <summary>
    /// The states a unit with no path can turn to: fighting, chasing a target or a squad, or the
    /// state it takes when no enemy is left.
    /// </summary>
    public interface IBaseNoPathStateFactory<out TState> :
        IBaseChasingSquadStateFactory<TState>,
        IChasingSquadStateFactory<TState>
        where TState : IState
    {
    }
}
