/*
 * Holds a BossFinalUnit, its squad, the mission messenger, the data managers and the services as
 * one object of get-only properties, each set once in the constructor. Nothing is checked, so a
 * null argument simply becomes a null property.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BossFinal;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public class BossFinalContext
    {
        public MissionMessenger MissionMessenger { get; }
        public BossService BossService { get; }
        public DayNightService DayNightService { get; }
        public IGameDataManager GameDataManager { get; }
        public ITargetObserver TargetObserver { get; }
        public OrxService OrxService { get; }
        public OrxPortalService OrxPortalService { get; }
        public ReserveLocationService ReserveLocationService { get; }
        public IMissionDataManager MissionDataManager { get; }
        public BossFinalUnit Unit { get; }
        public IUnitSquad Squad { get; }

        /// <summary>
        /// The parameter order differs from the order of the properties; for example
        /// reserveLocationService comes before orxService and orxPortalService. Positional callers
        /// must follow the parameters, not the property list.
        /// </summary>
        public BossFinalContext(BossFinalUnit unit, IUnitSquad squad, MissionMessenger missionMessenger,
            BossService bossService, DayNightService dayNightService, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, IMissionDataManager missionDataManager,
            ReserveLocationService reserveLocationService, OrxService orxService, 
            OrxPortalService orxPortalService)
        {
            Unit = unit;
            Squad = squad;
            MissionMessenger = missionMessenger;
            BossService = bossService;
            DayNightService = dayNightService;
            GameDataManager = gameDataManager;
            TargetObserver = targetObserver;
            MissionDataManager = missionDataManager;
            OrxService = orxService;
            OrxPortalService = orxPortalService;
            ReserveLocationService = reserveLocationService;
        }
    }
}
