using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour
{
    /// <summary>
    /// A state of the default warrior state machine, named by its code.
    /// </summary>
    public interface IDefaultWarriorState : IUnitState, IState<DefaultWarriorStateCode>
    {
    }
}
