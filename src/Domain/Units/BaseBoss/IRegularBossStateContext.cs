/*
 * Gathers what a regular boss state uses: orx, boss, reserve location and fog services, the target
 * observer and the mission messenger.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public interface IRegularBossStateContext
    {
        OrxService OrxService { get; }
        ITargetObserver TargetObserver { get; }
        BossService BossService { get; }
        MissionMessenger MissionMessenger { get; }
        ReserveLocationService ReserveLocationService { get; }
        FogService FogService { get; }
    }
}
