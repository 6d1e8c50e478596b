using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour
{
    /// <summary>
    /// A state of the fortified warrior state machine, named by its code.
    /// </summary>
    public interface IFortifiedWarriorState : IUnitState, IState<FortifiedWarriorStateCode>
    {
    }
}
