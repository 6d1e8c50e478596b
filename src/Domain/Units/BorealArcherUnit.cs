/*
 * Declares the boreal archer, which has no members of its own and takes its attack tracking with
 * the combat observer from BaseCombatantBorealUnit.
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
    public class BorealArcherUnit : BaseCombatantBorealUnit
    {
        /// <summary>
        /// Every argument is forwarded unchanged and in the same order to BaseCombatantBorealUnit.
        /// A change to that constructor's parameters must be repeated here, since none has a
        /// default. The Cell values and camp reach BaseCampUnit further down the chain.
        /// </summary>
        public BorealArcherUnit(IBorealUnitData unitData, Cell position, Cell orderedPosition, ICamp camp, IUnitSquad unitSquad, MissionMessenger missionMessenger,
                IGameDataManager gameDataManager, ITargetObserver targetObserver,
                MissionStatisticService missionStatisticService, ItemService itemService,
                IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, Factories.IBuffFactory buffFactory,
                IBuffService buffService, PathService pathService, RevealObserver revealObserver,
                IBorealShopService borealShopService, DamageService damageService,
                TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
                IDeathObserver deathObserver, IBorealCombatObserver borealCombatObserver, IRelicSlotObserver relicSlotObserver, BorealNameService borealNameService) : base(unitData,
            position, orderedPosition, camp, unitSquad, missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService,
            perkService, damageForwardService, chainHitService, buffFactory, buffService, pathService, revealObserver, borealShopService,
            damageService, targetScanBlockFactory, tickObserver, deathObserver, borealCombatObserver, relicSlotObserver, borealNameService)
        {
        }
    }
}
