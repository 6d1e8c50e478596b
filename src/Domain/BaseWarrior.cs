/*
 * A base for camp warriors whose behaviour runs through a replaceable state block, with collider
 * activity and invisibility tied to the current state. The constructor speeds up scanning and
 * builds the state block. It then seeds the invisibility and collider blocks from whether that
 * block is fighting or chasing. Targeting, update and damaging ticks are forwarded to the state
 * block after the base handling. When the state changes, or the whole state set is replaced, the
 * warrior re-raises OnStateChanged and refreshes both blocks. For invisibility, a unit counts as
 * alive only when it is alive and not fighting.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Blocks.ColliderBlocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain
{
    public abstract class BaseWarrior : BaseCampUnit, ICampUnit
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly ITargetObserver _targetObserver;
        private readonly PathService _pathService;
        private readonly IDayNightService _dayNightService;
        /// <summary>
        /// Not readonly because StateSetChanged replaces it with a new block.
        /// </summary>
        private IUnitStateBlock _stateBlock;
        private readonly InvisibleBlock _invisibleBlock;
        private readonly WarriorColliderBlock _colliderBlock;
        private IInvisibleEntityEventsMediator _invisibleEntityEventsMediator;

        public IState CurrentState => _stateBlock.CurrentState;

        public override bool IsInvisible => _invisibleBlock.IsInvisible;
        public override bool IsRevealed => _invisibleBlock.IsRevealed;

        public event EventHandler<StateChangedEventArgs> OnStateChanged;

        protected BaseWarrior(IUnitData unitData, Cell position, Cell orderedPosition, ICamp camp,
            IUnitSquad unitSquad, bool canRestore, bool isResurrectable, MissionMessenger missionMessenger,
            IGameDataManager gameDataManager, ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService, ItemService itemService, IPerkService perkService,
            IDamageForwardService damageForwardService, PathService pathService, IDayNightService dayNightService,
            ChainHitService chainHitService, Factories.IBuffFactory buffFactory, IBuffService buffService,
            RevealObserver revealObserver, DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
            IDeathObserver deathObserver) :
            base(unitData, position, orderedPosition, camp, unitSquad, canRestore, isResurrectable,
                missionMessenger, gameDataManager, targetObserver, missionStatisticService,
                itemService, perkService, damageForwardService, chainHitService, buffFactory, buffService,
                damageService, targetScanBlockFactory, tickObserver, deathObserver)
        {
            _missionMessenger = missionMessenger;

            _targetObserver = targetObserver;
            _pathService = pathService;
            _dayNightService = dayNightService;

            SpeedUpScan();
            // Must run before the invisibility and collider blocks are built, because both read
            // _stateBlock.
            InitStateBlock();

            // A fighting unit is treated as not alive for invisibility. An alive unit in a
            // fighting state gets false.
            var isAlive = !_stateBlock.IsInFightingState && AliveState == AliveState.Alive;
            var hasStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);
            _invisibleBlock = new InvisibleBlock(hasStealth, IsStunned, IsTaunt, isAlive, false, this,
                revealObserver, InvisibleChanged);

            // The collider block receives SetIsObstacleColliderActive as its callback, and the
            // resulting initial value is applied on the next line.
            _colliderBlock = new WarriorColliderBlock(SetIsObstacleColliderActive, _stateBlock.IsInFightingState, _stateBlock.IsInChasingState);
            InitObstacleColliderIsActive(_colliderBlock.ObstacleColliderIsActive);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws if the mediator does not implement IInvisibleEntityEventsMediator.
            _invisibleEntityEventsMediator = (IInvisibleEntityEventsMediator)mediator;
        }

        public bool TryGetMoveMapDirection(out Vector3 direction) => _stateBlock.TryGetMoveMapDirection(out direction);

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            _stateBlock.OnTargetingTick();
        }

        protected override void Updated(float gameSpeed, float deltaTime, Transactions.IContext context, Queue<Transactions.ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            _stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
        }

        protected override void OnUnitDamagingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitDamagingTicking(gameSpeed, deltaTime);
            _stateBlock.OnDamagingTick(gameSpeed, deltaTime);
        }

        private void StateBlockOnStateChanged(object sender, StateChangedEventArgs eventArgs)
        {
            // Subscribers are notified before the collider and invisibility blocks are refreshed,
            // so at that moment they still see the previous collider and invisibility state.
            OnStateChanged?.Invoke(this, eventArgs);

            _colliderBlock.OnStateChanged(_stateBlock.IsInFightingState, _stateBlock.IsInChasingState);
            _invisibleBlock.OnStateChanged(!_stateBlock.IsInFightingState && AliveState == AliveState.Alive);
        }

        protected override void StateSetChanged()
        {
            base.StateSetChanged();

            // Captured before disposal so the event below can report the state being replaced.
            var oldState = _stateBlock.CurrentState;

            // Disposing unsubscribes first, so the old block can no longer raise into this
            // warrior. The new block is then subscribed by InitStateBlock.
            DisposeStateBlock();
            InitStateBlock();

            // Invisibility is recalculated here, as in StateBlockOnStateChanged.
            _colliderBlock.OnStateChanged(_stateBlock.IsInFightingState, _stateBlock.IsInChasingState);
            _invisibleBlock.OnStateChanged(!_stateBlock.IsInFightingState && AliveState == AliveState.Alive);
            // Raised here with the captured old state and the new block's current state.
            OnStateChanged?.Invoke(this, new StateChangedEventArgs(oldState, _stateBlock.CurrentState));
        }

        private void InitStateBlock()
        {
            _stateBlock = StateBlockFactory.Create(this, AttributeBlock, _missionMessenger,
                _targetObserver, _pathService, _dayNightService);
            // This subscription is undone in DisposeStateBlock, which both StateSetChanged and
            // Disposed call.
            _stateBlock.OnStateChanged += StateBlockOnStateChanged;
        }

        private void DisposeStateBlock()
        {
            _stateBlock.OnStateChanged -= StateBlockOnStateChanged;
            _stateBlock.Dispose();
        }

        public override void Reveal()
        {
            if (_invisibleBlock.TryReveal())
            {
                // The mediator is told only when TryReveal succeeds. It may still be null if no
                // mediator has been set.
                _invisibleEntityEventsMediator?.OnRevealed();
            }
        }

        public override void CancelReveal() => _invisibleBlock.CancelReveal();

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
            _invisibleBlock.OnAttributeBoolValueChanged(attributeCode, newValue);
        }

        protected override void Disposed()
        {
            base.Disposed();
            // The state block is disposed after the base teardown, and the invisibility block
            // last.
            DisposeStateBlock();
            _invisibleBlock.Dispose(); 
        }
    }
}
