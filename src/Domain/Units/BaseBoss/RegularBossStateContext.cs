/*
 * Carries the boss unit, its squad and the services that regular boss states use. BaseRegularBoss
 * builds one per boss and takes its fog, messenger, reservation, boss and target services from it.
 * All properties are get-only and are set once in the constructor.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public class RegularBossStateContext : IRegularBossStateContext
    {
        public OrxService OrxService { get; }
        public ITargetObserver TargetObserver { get; }
        public BossService BossService { get; }
        public MissionMessenger MissionMessenger { get; }
        public ReserveLocationService ReserveLocationService { get; }
        public FogService FogService { get; }
        /// <summary>
        /// Typed as the interface, so states reach the boss only through IRegularBossUnit.
        /// </summary>
        public IRegularBossUnit Unit { get; }
        public IUnitSquad Squad { get; }
        public IPerkService PerkService { get; }

        public RegularBossStateContext(IRegularBossUnit unit, IUnitSquad squad, OrxService orxService, ITargetObserver targetObserver,
            BossService bossService, MissionMessenger missionMessenger, ReserveLocationService reserveLocationService,
            FogService fogService, IPerkService perkService)
        {
            Unit = unit;
            Squad = squad;
            OrxService = orxService;
            TargetObserver = targetObserver;
            BossService = bossService;
            MissionMessenger = missionMessenger;
            ReserveLocationService = reserveLocationService;
            FogService = fogService;
            PerkService = perkService;
        }
    }
}
