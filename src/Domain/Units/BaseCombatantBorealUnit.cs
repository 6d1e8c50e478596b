/*
 * Keeps a fighting boreal unit listed with the boreal combat observer exactly while its current
 * target is of type Attack. TargetChanged registers or deletes the unit on every target change.
 * Destroyed deletes it so a destroyed unit does not stay listed. Archer, mage, rogue and warrior
 * units inherit this.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Blocks;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Units
{
    public abstract class BaseCombatantBorealUnit : BaseBorealUnit
    {
        private readonly IBorealCombatObserver _borealCombatObserver;

        protected BaseCombatantBorealUnit(IBorealUnitData unitData, Cell position, Cell orderedPosition, ICamp camp,
                IUnitSquad unitSquad, MissionMessenger missionMessenger, IGameDataManager gameDataManager,
                ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
                ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
                ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService,
                PathService pathService, RevealObserver revealObserver, IBorealShopService borealShopService,
                DamageService damageService, TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
                IDeathObserver deathObserver, IBorealCombatObserver borealCombatObserver,
                IRelicSlotObserver relicSlotObserver, BorealNameService borealNameService) : base(unitData, position,
                orderedPosition, camp, unitSquad,
                missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService, perkService,
                damageForwardService, chainHitService, buffFactory, buffService,
                pathService, revealObserver, borealShopService, damageService, targetScanBlockFactory, tickObserver,
                deathObserver, relicSlotObserver, borealNameService)
        {
            _borealCombatObserver = borealCombatObserver;
        }

        public override void TargetChanged(TargetInfo oldTargetInfo)
        {
            base.TargetChanged(oldTargetInfo);
            // base.TargetChanged runs first so TargetType already shows the new target. Any other
            // target type deletes the unit, and each change to an attack target registers it
            // again.
            if (TargetType == TargetType.Attack)
            {
                _borealCombatObserver.Register(this);
            }
            else
            {
                _borealCombatObserver.Delete(this);
            }
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            // Deleting after the base teardown covers a unit destroyed mid-attack, which
            // TargetChanged would not have removed.
            _borealCombatObserver.Delete(this);
        }
    }
}
