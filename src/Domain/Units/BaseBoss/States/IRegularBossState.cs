/*
 * A regular boss state is a unit state keyed by RegularBossStateCode, and it holds the concrete
 * boss context.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units.BaseBoss.States
{
    public interface IRegularBossState : IUnitState, IState<RegularBossStateCode>
    {
        RegularBossStateContext Context { get; }
    }
}
