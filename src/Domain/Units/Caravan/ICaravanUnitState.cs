using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.Caravan
{
    /// <summary>
    /// A state of the caravan state machine, named by its code.
    /// </summary>
    public interface ICaravanUnitState : IUnitState, IState<CaravanUnitStateCode>
    {
    }
}
