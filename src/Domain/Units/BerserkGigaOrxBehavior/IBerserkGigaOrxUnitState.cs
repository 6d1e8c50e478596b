using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior
{
    /// <summary>
    /// A state of the berserk giga orx state machine, named by its code.
    /// </summary>
    public interface IBerserkGigaOrxUnitState : IUnitState, IState<BerserkGigaOrxUnitStateCode>
    {
    }
}
