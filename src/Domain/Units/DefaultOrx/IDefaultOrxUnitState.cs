using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    /// <summary>
    /// A state of the default orx state machine, named by its code.
    /// </summary>
    public interface IDefaultOrxUnitState : IUnitState, IState<DefaultOrxUnitStateCode>
    {
    }
}
