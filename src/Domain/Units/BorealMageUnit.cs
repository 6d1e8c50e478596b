/*
 * Declares the boreal mage as a BaseCombatantBorealUnit with no members of its own, so its
 * registration with the combat observer while attacking is inherited unchanged.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Blocks;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Units
{
    public class BorealMageUnit : BaseCombatantBorealUnit
    {
        /// <summary>
        /// The constructor passes each argument, in the same order, to BaseCombatantBorealUnit and
        /// stores nothing itself. Any change to the base constructor's parameters has to be
        /// repeated here, since none has a default.
        /// </summary>
        public BorealMageUnit(IBorealUnitData unitData, Cell position, Cell orderedPosition, ICamp camp,
                IUnitSquad unitSquad, MissionMessenger missionMessenger, IGameDataManager gameDataManager,
                ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
                ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
                ChainHitService chainHitService, Factories.IBuffFactory buffFactory, IBuffService buffService,
                PathService pathService,
                RevealObserver revealObserver, IBorealShopService borealShopService, DamageService damageService,
                TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver, IDeathObserver deathObserver,
                IBorealCombatObserver borealCombatObserver, IRelicSlotObserver relicSlotObserver, BorealNameService borealNameService) : base(
            unitData, position, orderedPosition, camp,
            unitSquad,
            missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService, perkService,
            damageForwardService, chainHitService, buffFactory, buffService,
            pathService, revealObserver, borealShopService, damageService, targetScanBlockFactory, tickObserver,
            deathObserver, borealCombatObserver, relicSlotObserver, borealNameService)
        {
        }
    }
}
