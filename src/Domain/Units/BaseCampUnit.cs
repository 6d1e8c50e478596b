/*
 * Gives a damage-dealing unit a camp and a home cell. The unit starts at position but keeps
 * orderedPosition, which UpdateOrderedPosition can change and Restored sends it back to. Buffs
 * that damage would add go to the camp when the camp supports buffs. Location changes reach the
 * unit events mediator once SetEventsMediator has stored it.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Blocks;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Units
{
    public abstract class BaseCampUnit : BaseDamageSourceUnit
    {
        private IUnitEventsMediator _eventMediator;

        public override event Action<bool> OnIsFoggedChanged;
        public ICamp Camp { get; private set; }
        public Cell OrderedPosition { get; private set; }
        /// <summary>
        /// Fixed at false, so camp units never report being fogged.
        /// </summary>
        public override bool IsFogged => false;

        /// <summary>
        /// The Cell position is converted to a 2D vector for the base class, while orderedPosition
        /// is kept only here.
        /// </summary>
        protected BaseCampUnit(IUnitData unitData, Cell position, Cell orderedPosition, ICamp camp, IUnitSquad unitSquad,
                bool canRestore, bool isResurrectable,
                MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITargetObserver targetObserver,
                MissionStatisticService missionStatisticService, ItemService itemService, IPerkService perkService,
                IDamageForwardService damageForwardService, ChainHitService chainHitService, IBuffFactory buffFactory,
                IBuffService buffService, DamageService damageService, TargetScanBlockFactory targetScanBlockFactory,
                ITickObserver tickObserver, IDeathObserver deathObserver
                ) : base(
            unitData, position.ToV2(), unitSquad, canRestore, isResurrectable, missionMessenger,
            gameDataManager, targetObserver, missionStatisticService, itemService, perkService, damageForwardService,
            chainHitService, buffFactory, buffService,
            damageService, targetScanBlockFactory, tickObserver, deathObserver, null
            )
        {
            OrderedPosition = orderedPosition;
            Camp = camp;
        }

        public void UpdateOrderedPosition(Cell newOrderedPosition)
        {
            OrderedPosition = newOrderedPosition;
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The base call runs first, so both layers hold the same mediator. The cast throws for
            // a mediator that is not an IUnitEventsMediator.
            _eventMediator = (IUnitEventsMediator) mediator;
        }

        protected void ChangeCamp(ICamp fightClubCamp)
        {
            // A new camp also changes where AddBuffOnDamage sends buffs.
            Camp = fightClubCamp;
        }

        protected override void AddBuffOnDamage(Buffs.IBuffData buffData)
        {
            // The buff goes to the camp, not to this unit; a camp without buff support gets
            // nothing.
            if (Camp is ICampWithBuffs campWithBuffs)
            {
                campWithBuffs.AddBuff(buffData);
            }
        }

        public override void LocationChanged(Orx.Core.Common.Point location)
        {
            base.LocationChanged(location);
            // Null-conditional, so moves made before SetEventsMediator reach only the base
            // handler.
            _eventMediator?.OnLocationChanged(location);
        }

        protected override void Restored()
        {
            base.Restored();
            // After the base restore, the unit is placed back on its ordered cell, including one
            // moved by UpdateOrderedPosition, converted to a 3D vector.
            UpdatePosition(OrderedPosition.ToV3());
        }
    }
}
