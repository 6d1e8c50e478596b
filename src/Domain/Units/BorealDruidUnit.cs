/*
 * Makes a boreal unit a healer. Doctor heals the locked target through HealHelper, using the heal
 * service and the unit's BulletCode, then reports the resulting heal info to the unit events
 * mediator, so SetEventsMediator must run before the first heal. Unlike the combatant boreal
 * units, it takes no combat observer.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Blocks;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Domain.Helpers;
namespace Orx.Core.Domain.Units
{
    public class BorealDruidUnit : BaseBorealUnit, IHealer
    {
        private readonly IHealService _healService;
        private IUnitEventsMediator   _eventsMediator;

        /// <summary>
        /// castleBorealNameService fills the base's name service slot. The heal service is the only
        /// dependency kept here.
        /// </summary>
        public BorealDruidUnit(IBorealUnitData unitData, Cell position, Cell orderedPosition, ICamp camp,
                IUnitSquad unitSquad, MissionMessenger missionMessenger,
                IGameDataManager gameDataManager, ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
                ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
                ChainHitService chainHitService, Factories.IBuffFactory buffFactory, IBuffService buffService, PathService pathService,
                RevealObserver revealObserver, IBorealShopService borealShopService, DamageService damageService,
                TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver, IDeathObserver deathObserver,
                IHealService healService, IRelicSlotObserver relicSlotObserver, BorealNameService castleBorealNameService) : base(unitData, position, orderedPosition, camp,
            unitSquad,
            missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService, perkService, damageForwardService,
            chainHitService, buffFactory, buffService, pathService, revealObserver, borealShopService, damageService,
            targetScanBlockFactory, tickObserver,
            deathObserver, relicSlotObserver, castleBorealNameService)
        {
            _healService = healService;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws for a mediator that is not an IUnitEventsMediator, and Doctor
            // depends on this field.
            _eventsMediator = (IUnitEventsMediator) mediator;
        }

        public void Doctor(IHealTarget lockedTarget)
        {
            HealHelper.Heal(this, lockedTarget, _healService, BulletCode, out IHealInfo healInfo);
            // There is no null check, so a Doctor call before SetEventsMediator throws.
            _eventsMediator.OnDoctor(healInfo, lockedTarget);
        }

        /// <summary>
        /// The bound is inclusive: Distance 3 with HealFollowRange 3 counts as in range.
        /// </summary>
        public bool TargetIsInHealFollowRange() => Distance <= HealFollowRange;
    }
}
