using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour
{
    /// <summary>
    /// A state of the boreal druid unit state machine, named by its code.
    /// </summary>
    public interface IBorealDruidUnitState : IUnitState, IState<BorealDruidUnitStateCode>
    {
    }
}
