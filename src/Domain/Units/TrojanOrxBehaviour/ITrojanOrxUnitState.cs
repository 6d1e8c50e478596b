using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour
{
    /// <summary>
    /// A state of the trojan orx state machine, named by its code.
    /// </summary>
    public interface ITrojanOrxUnitState : IUnitState, IState<TrojanOrxUnitStateCode>
    {
    }
}
