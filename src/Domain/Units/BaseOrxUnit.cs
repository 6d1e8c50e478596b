/*
 * Drives an orx unit in a mission by combining a replaceable state block with invisibility, fog
 * and obstacle-collider blocks on top of the damage-source unit. Targeting, damaging and update
 * ticks from the base class are passed on to the state block. Each state change it raises goes to
 * listeners first, then refreshes invisibility and the collider block. Units with the AvoidAoe
 * attribute watch the range service and switch a dynamic collider on or off as their cell enters
 * or leaves area-of-effect tower range, reporting changes through the events mediator. Disposing
 * unhooks the range service and disposes the state, fog and invisible blocks.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Blocks.ColliderBlocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Interfaces;
using UnityEngine;
using SceneMain.Mediators;

namespace Orx.Core.Domain.Units
{
    public abstract class BaseOrxUnit : BaseDamageSourceUnit, IBaseOrxUnit, IOrxUnit, IDynamicAntiFog
    {
        private readonly RangeService _rangeService;
        private readonly PathService _pathService;
        private readonly MissionMessenger _missionMessenger;
        private readonly ITargetObserver _targetObserver;
        private readonly IPerkService _perkService;
        private readonly FogBlock _fogBlock;
        private readonly bool _avoidAoe;
        /// <summary>
        /// Value the Speed override returns; it starts as the base speed and changes only through
        /// SetRandomizedSpeed.
        /// </summary>
        private float _randomizedSpeed;

        /// <summary>
        /// Last collider status sent to the mediator; written only through the
        /// DynamicColliderIsActive setter.
        /// </summary>
        private bool _dynamicColliderIsActive;

        /// <summary>
        /// Not readonly because StateSetChanged replaces it with a new block from
        /// StateBlockFactory.
        /// </summary>
        private IUnitStateBlock _stateBlock;

        private readonly InvisibleBlock _invisibleBlock;
        private readonly IOrxColliderBlock _colliderBlock;

        /// <summary>
        /// Assigned in SetEventsMediator and null until then, so every call on it is
        /// null-conditional.
        /// </summary>
        private IUnitEventsMediator _baseOrxEventsMediator;

        public IState CurrentState => _stateBlock.CurrentState;
		public override float Speed => _randomizedSpeed;
        
        /// <summary>
        /// Write-only; the mediator hears only real changes, so repeated true values from
        /// MakeSplitUpDecision on successive cells send one notification.
        /// </summary>
        private bool DynamicColliderIsActive
        {
            set
            {
                if (_dynamicColliderIsActive != value)
                {
                    _dynamicColliderIsActive = value;
                    _baseOrxEventsMediator?.OnDynamicColliderStatusChanged(value);
                }
            }
        }

        public bool AvoidAoe => _avoidAoe;

        public override bool IsInvisible => _invisibleBlock.IsInvisible;
        public override bool IsRevealed => _invisibleBlock.IsRevealed;
        public override bool IsFogged => _fogBlock.IsFogged;

        /// <summary>
        /// Handlers are stored on the fog block, not on this unit.
        /// </summary>
        public override event Action<bool> OnIsFoggedChanged
        {
            add => _fogBlock.OnIsFoggedChanged += value;
            remove => _fogBlock.OnIsFoggedChanged -= value;
        }

        public event EventHandler<StateChangedEventArgs> OnStateChanged;

        protected BaseOrxUnit(IUnitData unitData,
            Vector2 position,
            IUnitSquad unitSquad,
            bool isResurrectable,
            FogService fogService,
            MissionMessenger missionMessenger,
            RangeService rangeService,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            PathService pathService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            RevealObserver revealObserver,
            DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver,
            List<Perk> initialPerks = null
            ) : base(unitData, position, unitSquad, false, isResurrectable, missionMessenger, gameDataManager, targetObserver,
            missionStatisticService, itemService, perkService, damageForwardService, chainHitService, buffFactory, buffService,
            damageService, targetScanBlockFactory, tickObserver, deathObserver, initialPerks)
        {
            _rangeService = rangeService;
            _pathService = pathService;
            _missionMessenger = missionMessenger;
            _targetObserver = targetObserver;
            _perkService = perkService;

            // Read once; later changes to AvoidAoe neither add nor remove the range handler.
            _avoidAoe = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.AvoidAoe);
            // base.Speed is named explicitly because this class's Speed override returns the field
            // being set.
            _randomizedSpeed = base.Speed;

            if (_avoidAoe)
            {
                _rangeService.OnAoeTowerAttackRangeChanged += RangeServiceOnAoeTowerAttackRangeChanged;
            }

            // Must run before the invisible and collider blocks, which read the state block's
            // fighting flag and current state.
            InitStateBlock();

            // Invisibility baseline: true only while the unit is alive and not fighting;
            // StateBlockOnStateChanged recomputes it.
            var defaultInvisibleCondition = !_stateBlock.IsInFightingState && AliveState == AliveState.Alive;
            var hasStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);

            // The block also receives the Stealth attribute, stun and taunt status, whether the
            // starting point is fogged, and InvisibleChanged as its callback.
            _invisibleBlock = new InvisibleBlock(hasStealth, IsStunned, IsTaunt, defaultInvisibleCondition,
                fogService.PointIsFog(Location), this, revealObserver, InvisibleChanged);

            // Built after _invisibleBlock because its events mediator wraps that block.
            _fogBlock = new FogBlock(fogService, missionMessenger, Location, new FogBlockEventsMediator(_invisibleBlock));

            var unitType = unitData.UnitType;
            // Trojan orx units get a collider block driven by the current state; every other unit
            // type gets the default block seeded with whether the unit is alive.
            if (unitType == UnitType.TrojanOrx)
            {
                _colliderBlock = new TrojanOrxColliderBlock(SetIsObstacleColliderActive, _stateBlock.CurrentState);
            }
            else
            {
                _colliderBlock = new DefaultOrxColliderBlock(SetIsObstacleColliderActive, AliveState == AliveState.Alive);
            }

            // Applies the collider block's first obstacle decision; later changes go through
            // SetIsObstacleColliderActive.
            InitObstacleColliderIsActive(_colliderBlock.ObstacleColliderIsActive);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // A direct cast: a mediator that does not implement IUnitEventsMediator throws here.
            _baseOrxEventsMediator = (IUnitEventsMediator) mediator;
            // Sends the stored status at once, since the collider may have changed before any
            // mediator was attached.
            _baseOrxEventsMediator.OnDynamicColliderStatusChanged(_dynamicColliderIsActive);
        }

        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            return _stateBlock.TryGetMoveMapDirection(out direction);
        }

        public void SetRandomizedSpeed(float newSpeed)
        {
            _randomizedSpeed = newSpeed;
        }
        
        /// <summary>
        /// True once the unit is disposing or dead.
        /// </summary>
        public bool CanStartDay() => IsDisposing || AliveState == AliveState.Dead;

        public override void Reveal()
        {
            // The mediator hears of a reveal only when the invisible block accepts it.
            if (_invisibleBlock.TryReveal())
            {
                _baseOrxEventsMediator?.OnRevealed();
            }
        }

        public override void CancelReveal()
        {
            _invisibleBlock.CancelReveal();
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
            // The null check covers calls that arrive before the constructor has assigned
            // _invisibleBlock.
            _invisibleBlock?.OnAttributeBoolValueChanged(attributeCode, newValue);
        }

        protected override void AddBuffOnDamage(IBuffData buffData)
        {
            AddBuff(buffData);
        }

        public override void LocationChanged(Point location)
        {
            base.LocationChanged(location);

            _baseOrxEventsMediator?.OnLocationChanged(location);

            // Fog is re-evaluated at the unit's Location after the base class and the mediator
            // have handled the move.
            _fogBlock.LocationChanged(Location);
        }

        protected override void Restored()
        {
            base.Restored();
            // Restoring and destroying let the collider block update the obstacle collider to the
            // new alive status.
            _colliderBlock.OnRestored();
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            _colliderBlock.OnDestroyed();
        }

        protected override void CellChanged()
        {
            // Units without AvoidAoe ignore cell changes.
            if (_avoidAoe)
            {
                MakeSplitUpDecision(Cell);
            }
        }


        private void RangeServiceOnAoeTowerAttackRangeChanged(object sender, EventArgs e)
        {
            MakeSplitUpDecision(Cell);
        }

        /// <summary>
        /// Example: entering a cell inside AoeTowerAttackRange switches the dynamic collider on;
        /// moving to a cell outside it switches it off.
        /// </summary>
        private void MakeSplitUpDecision(Cell cell)
        {
            if (_rangeService.AoeTowerAttackRange.Contains(cell))
            {
                DynamicColliderIsActive = true;
                return;
            }

            if (!_rangeService.AoeTowerAttackRange.Contains(cell))
            {
                DynamicColliderIsActive = false;
            }
        }

		#region ITickable

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            _stateBlock.OnTargetingTick();
        }

		protected override void OnUnitDamagingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitDamagingTicking(gameSpeed, deltaTime);
            _stateBlock.OnDamagingTick(gameSpeed, deltaTime);
        }

        protected override void Updated(float gameSpeed, float deltaTime, IContext context,
            Queue<ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            _stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
        }

        #endregion

        #region states
        
        /// <summary>
        /// Listeners are told first; then invisibility is rebased on being alive and not fighting,
        /// and the collider block gets the new state.
        /// </summary>
        private void StateBlockOnStateChanged(object sender, StateChangedEventArgs eventArgs)
        {
            OnStateChanged?.Invoke(this, eventArgs);

            var defaultInvisibleCondition = !_stateBlock.IsInFightingState && AliveState == AliveState.Alive;

            _invisibleBlock.OnStateChanged(defaultInvisibleCondition);

            _colliderBlock.OnStateChanged(eventArgs.State);
        }

        protected override void StateSetChanged()
        {
            base.StateSetChanged();

            // Captured before disposal so the change event raised below can report the old state.
            var previousState = _stateBlock.CurrentState;

            // Unsubscribes before disposing, so the old block can no longer reach
            // StateBlockOnStateChanged.
            DisposeStateBlock();

            InitStateBlock();

            // Raised by hand so listeners, invisibility and the collider block all see the switch
            // from the old block's state to the new one's.
            StateBlockOnStateChanged(this, new StateChangedEventArgs(previousState, _stateBlock.CurrentState));
        }

        private void InitStateBlock()
        {
            // The factory builds the state block from this unit, its attributes and services; the
            // handler is attached right after creation.
            _stateBlock = StateBlockFactory.Create(this, AttributeBlock, _missionMessenger,
                _targetObserver, _pathService, _perkService);
            _stateBlock.OnStateChanged += StateBlockOnStateChanged;
        }

        #endregion

        private void DisposeStateBlock()
        {
            _stateBlock.OnStateChanged -= StateBlockOnStateChanged;
            _stateBlock.Dispose();
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Harmless when AvoidAoe was false, because removing a handler that was never added
            // does nothing.
            _rangeService.OnAoeTowerAttackRangeChanged -= RangeServiceOnAoeTowerAttackRangeChanged;
            
            DisposeStateBlock();

            _fogBlock.Dispose();
            _invisibleBlock.Dispose();
        }
    }
}
