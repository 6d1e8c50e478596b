using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour
{
    /// <summary>
    /// A state of the default boreal unit state machine, named by its code.
    /// </summary>
    public interface IDefaultBorealUnitState : IUnitState, IState<DefaultBorealUnitStateCode>
    {
    }
}
