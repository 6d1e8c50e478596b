using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour
{
    /// <summary>
    /// A state of the idle warrior state machine, named by its code.
    /// </summary>
    public interface IIdleWarriorState : IUnitState, IState<IdleWarriorStateCode>
    {
    }
}
