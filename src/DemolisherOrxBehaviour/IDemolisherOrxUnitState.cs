using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.DemolisherOrxBehaviour;

namespace Orx.Core.DemolisherOrxBehaviour
{
    /// <summary>
    /// A state of the demolisher orx state machine, named by its code.
    /// </summary>
    public interface IDemolisherOrxUnitState : IUnitState, IState<DemolisherOrxUnitStateCode>
    {
    }
}
