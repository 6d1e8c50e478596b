using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.MedevacOrxBehaviour
{
    /// <summary>
    /// A state of the medevac orx state machine, named by its code.
    /// </summary>
    public interface IMedevacOrxUnitState : IUnitState, IState<MedevacOrxUnitStateCode>
    {
    }
}
