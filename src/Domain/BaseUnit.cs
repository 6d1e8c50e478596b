/*
 * Abstract base for mission units that combines the perk and attribute handling of its base entity
 * with a buff block and a position block, and wires each unit into its squad, the target observer,
 * the tick observer and the mission messenger's targeting and damaging tick channels. The
 * constructor registers all of these. Destroyed removes the unit from squad and target observer,
 * and Restored adds it back. Disposed drops the tick and messenger subscriptions, and also leaves
 * squad and target observer if the unit is still alive. Derived classes act through the protected
 * hooks called from the per-frame tick and the two messenger ticks, and attribute-change overrides
 * turn speed, anti-fog and taunt changes into events or observer updates.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.Domain
{
    public abstract class BaseUnit : BaseEntityWithPerks, IUnit, IEntityToBuff, IEntityToMove, ITickConsumer, IMissionEventConsumer<TargetingTickEventArgs>, IMissionEventConsumer<DamagingTickEventArgs>
    {
        public event Action OnInvisibleChanged;

        public event EventHandler OnSpeedChanged;

        public event EventHandler OnLocationChanged;

        public event EventHandler<EventArguments.CellChangedEventArgs> OnCellChanged;

        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;

        public event BuffEventHandler OnBuffAdded;

        public event BuffEventHandler OnBuffRemoved;

        private readonly IGameDataManager _gameDataManager;

        private readonly ITargetObserver _targetObserver;

        private readonly ITickObserver _tickObserver;

        private readonly BuffBlock _buffBlock;

        private readonly PositionBlock _positionBlock;

        /// <summary>
        /// Cached copy of the AntiFogRange attribute, read once in the constructor and overwritten
        /// in AttributeIntegerValueChanged, so AntiFogRange does not query the attribute block.
        /// </summary>
        private int _antiFogRange;

        private readonly IUnitSquad _unitSquad;

        private readonly MissionMessenger _missionMessenger;

        private IUnitEventsMediator _baseUnitEventsMediator;

        /// <summary>
        /// Backing field for ObstacleColliderIsActive. InitObstacleColliderIsActive writes it
        /// directly with no notification, while SetIsObstacleColliderActive goes through the
        /// property setter.
        /// </summary>
        private bool _obstacleColliderIsActive;


        protected PositionBlock PositionBlock => _positionBlock;

        public Point Location => _positionBlock.Location;

        public Cell Cell => _positionBlock.Cell;

        /// <summary>
        /// Builds a new set on every read, holding only the current cell; derived units may
        /// override it to report more cells.
        /// </summary>
        public virtual HashSet<Cell> PathCells => new HashSet<Cell> { _positionBlock.Cell };

        public virtual Vector2 Position => _positionBlock.Position;

        public Cell CenterCell => _positionBlock.Cell;

        public virtual Vector2 AimPosition => _positionBlock.Position;

        public string Title => LocalizationDataManager.Translate(Data.TitleTranslation);

        public IUnitData Data { get; private set; }

        public ISquad Squad => _unitSquad;

        public string[] Tags => AttributeBlock.GetAttributeValue<string[]>(AttributeEnum.Tags);

        public float BasicSpeed => GetAttributeBasicValue<float>(AttributeEnum.Speed);

        public virtual float Speed => GetAttributeValue<float>(AttributeEnum.Speed);

        public int AntiFogRange => _antiFogRange;

        /// <summary>
        /// The base unit reports no extra anti-fog points; overrides may supply them.
        /// </summary>
        public virtual Point[] AdditionalAntiFogPoints => null;

        public string[] AreaBuffCodes => _buffBlock.AreaBuffCodes;

        public bool ObstacleColliderIsActive
        {
            get => _obstacleColliderIsActive;
            private set
            {
                // Comparing first means the mediator hears only real changes; the null-conditional
                // call covers the time before SetEventsMediator has run.
                if (_obstacleColliderIsActive != value)
                {
                    _obstacleColliderIsActive = value;
                    _baseUnitEventsMediator?.OnObstacleColliderStatusChanged(value);
                }
            }
        }

        /// <summary>
        /// Priority comes from the squad's current contract and falls back to 0 when the squad has
        /// none.
        /// </summary>
        public int Priority => GetContract()?.Priority ?? 0;

        public IRestoreProvider RestoreProvider { get; }

        public abstract bool IsInvisible { get; }

        public abstract bool IsRevealed { get; }

        public abstract void Reveal();

        public abstract void CancelReveal();


        /// <summary>
        /// The base constructor gets the unit's attributes and its side, taken from the unit type,
        /// so AttributeBlock is ready by the time this body reads the anti-fog attribute.
        /// </summary>
        protected BaseUnit(IUnitData unitData, Vector2 position2d, IUnitSquad unitSquad, bool canRestore, bool isResurrectable, IRestoreProvider restoreProvider, MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITargetObserver targetObserver, Services.MissionStatisticService missionStatisticService, ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService, IBuffService buffService, IBuffFactory buffFactory, ITickObserver tickObserver, IDeathObserver deathObserver, List<Perk> initialPerks = null) 
            : base(new BaseEntityWithPerksBlockMediator(), EntityType.Unit, canRestore, isResurrectable, unitData.UnitType.IsOnPlayerSide(), false, unitData.Attributes, PerkTarget.Unit, gameDataManager, missionStatisticService, perkService, damageForwardService, chainHitService, missionMessenger, deathObserver, initialPerks, null)
        {
            _unitSquad = unitSquad;
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _targetObserver = targetObserver;
            _tickObserver = tickObserver;
            Data = unitData;
            RestoreProvider = restoreProvider;
            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService, unitData.UnitType.IsDependentEntity());
            _positionBlock = new PositionBlock(this, position2d);
            _antiFogRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AntiFogRange);

            // These registrations run inside the base constructor, so a derived constructor body
            // has not yet run when the unit becomes visible to the observers and the messenger.
            _tickObserver.RegisterTickConsumer(this);
            _missionMessenger.Register<TargetingTickEventArgs>(MissionEvent.TargetingTick, this);
            _missionMessenger.Register<DamagingTickEventArgs>(MissionEvent.DamagingTick, this);
            _unitSquad = unitSquad;
            _unitSquad.RegisterUnit(this);
            targetObserver.RegisterTarget(this);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // The cast throws InvalidCastException if the mediator does not implement
            // IUnitEventsMediator.
            _baseUnitEventsMediator = (IUnitEventsMediator)mediator;
        }

        public void UpdatePosition(Vector3 position) => _positionBlock.UpdatePosition(position);
        
        public void AddBuff(IBuffData buffData) => _buffBlock.AddBuff(buffData, false);

        public void RemoveBuff(string buffGroupCode) => _buffBlock.RemoveBuff(buffGroupCode);

        /// <summary>
        /// BuffAdded and BuffRemoved are callbacks that only re-raise OnBuffAdded and OnBuffRemoved
        /// to subscribers.
        /// </summary>
        public void BuffAdded(IBuff buff) => OnBuffAdded?.Invoke(buff);

        public void BuffRemoved(IBuff buff) => OnBuffRemoved?.Invoke(buff);

        public override void Damage(IDamageInfo damageInfo)
        {
            // Base damage handling runs first. Each entry in AddBuffOnDamage is then resolved to
            // buff data using the damage source's id, and entries that resolve to nothing are
            // skipped.
            base.Damage(damageInfo);

            if (damageInfo.AddBuffOnDamage == null) return;
            for (var i = 0; i < damageInfo.AddBuffOnDamage.Length; i++)
                if (BuffHelper.TryGetAddBuffOnDamageBuffData(damageInfo.AddBuffOnDamage[i], _gameDataManager, damageInfo.DamageSource.Id, out var buffData))
                    AddBuffOnDamage(buffData);
        }

        /// <summary>
        /// Derived units decide how a buff resolved from incoming damage is applied.
        /// </summary>
        protected abstract void AddBuffOnDamage(IBuffData buffData);

        public virtual void ChangeModel(IUnitData newData, Perk perkToAdd = null)
        {
            // When the new data has the same code, the method returns here, so neither Data nor
            // the perks are reset.
            if (Data.Code == newData.Code)
                return;

            Data = newData;
            
            // Perks are rebuilt from the new model's attributes, and perkToAdd is passed along
            // when given.
            ResetPerks(Data.Attributes, perkToAdd);
        }

        public virtual void StartContract(IContract contract) => _unitSquad.SetContract(contract);

        public IContract GetContract() => _unitSquad.Contract;

        public virtual void ActivateContractPriority() => _targetObserver.MoveToContractTargets(this);

        public virtual void DeactivateContractPriority() => _targetObserver.MoveFromContractTargets(this);

        /// <summary>
        /// Calls the mediator without a null check, so SetEventsMediator must have run before this.
        /// </summary>
        public void SetAsContractHeadTarget() => _baseUnitEventsMediator.BecomeContractFlagCarrier();

        public void StopBeingContractHeadTarget() => _baseUnitEventsMediator?.RemoveContractFlag();

        public virtual void LocationChanged(Point location) => OnLocationChanged?.Invoke(this, EventArgs.Empty);

        public void PositionBlockOnCellChanged(Cell cell)
        {
            // The derived CellChanged hook runs before OnCellChanged subscribers see the new cell.
            CellChanged();
            OnCellChanged?.Invoke(this, new EventArguments.CellChangedEventArgs(cell));
        }

        protected virtual void CellChanged()
        {
        }

        protected override void Restored()
        {
            // Mirrors Destroyed: after base restoration the unit rejoins its squad and the target
            // observer.
            base.Restored();
            _unitSquad.RegisterUnit(this);
            _targetObserver.RegisterTarget(this);
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            RemoveFromObservers();
        }

        protected void InitObstacleColliderIsActive(bool colliderRequired) => _obstacleColliderIsActive = colliderRequired;

        protected void SetIsObstacleColliderActive(bool colliderRequired) => ObstacleColliderIsActive = colliderRequired;

        /// <summary>
        /// Maps a behaviour mode to its state set. TitanBreaker and BountyHunter share the
        /// DefaultWarrior set, and any mode without a case gives StateSet.Undefined.
        /// </summary>
        protected static StateSet CalculateStateSet(BehaviourMode behaviourMode)
        {
            switch (behaviourMode)
            {
                case BehaviourMode.DefaultOrx: return StateSet.DefaultOrx;
                case BehaviourMode.DefaultWarrior: 
                case BehaviourMode.TitanBreaker:
                case BehaviourMode.BountyHunter:
                    return StateSet.DefaultWarrior;
                case BehaviourMode.FortifiedWarrior: return StateSet.FortifiedWarrior;
                case BehaviourMode.IdleWarrior: return StateSet.IdleWarrior;
                case BehaviourMode.GigaBerserk: return StateSet.GigaBerserk;
                case BehaviourMode.DefaultBorealUnit: return StateSet.DefaultBorealUnit;
                case BehaviourMode.BorealDruidUnit: return StateSet.BorealDruidUnit;
                case BehaviourMode.TrojanOrx: return StateSet.TrojanOrx;
                case BehaviourMode.DemolisherOrx: return StateSet.DemolisherOrx;
                case BehaviourMode.MedevacOrx: return StateSet.MedevacOrx;
                default: return StateSet.Undefined;
            }
        }

        protected void InvisibleChanged() => OnInvisibleChanged?.Invoke();

        public void Consume(TargetingTickEventArgs eventArgs)
        {
            // Targeting ticks are ignored once the unit is disposing.
            if (IsDisposing) return;
            OnUnitTargetingTicking(eventArgs.GameSpeed, eventArgs.DeltaTime);
        }

        protected virtual void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {

        }

        /// <summary>
        /// Damaging ticks are forwarded without the IsDisposing check used for targeting ticks.
        /// </summary>
        public void Consume(DamagingTickEventArgs eventArgs) => OnUnitDamagingTicking(eventArgs.GameSpeed, eventArgs.DeltaTime);

        protected virtual void OnUnitDamagingTicking(float gameSpeed, float deltaTime)
        {

        }

        public void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // Buffs advance on every tick, even while disposing; only the derived Updated hook is
            // skipped then.
            _buffBlock.OnUpdate(gameSpeed, deltaTime);
            if(!IsDisposing)
                Updated(gameSpeed, deltaTime, context, transactionsQueue);
        }

        protected virtual void Updated(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
        }

        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);
            // Subscribers are told about a speed change only after the base class has handled it.
            if (attributeCode == AttributeEnum.Speed) OnSpeedChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeEnum, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeEnum, newValue, oldValue);
            if (attributeEnum != AttributeEnum.AntiFogRange)
                return;
            // The cache is updated before the event fires, so handlers that read AntiFogRange get
            // the new value.
            _antiFogRange = newValue;
            OnAntiFogRangeChanged?.Invoke();
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);

            // A change to Taunt makes the target observer re-evaluate this unit's taunt state.
            if (attributeCode == AttributeEnum.Taunt)
                _targetObserver.UpdateTargetTaunt(this);
        }

        public override string ToString() => $"{GetType().Name}: EntityId={Id}, Position2D={_positionBlock.Position}, IsAlive={AliveState}";

        /// <summary>
        /// Shared by Destroyed and Disposed. It undoes the squad and target registrations made in
        /// the constructor and in Restored.
        /// </summary>
        private void RemoveFromObservers()
        {
            _unitSquad.RemoveUnit(this);
            _targetObserver.DeleteTarget(this); 
        }

        protected override void Disposed()
        {
            base.Disposed();
            _tickObserver.RemoveTickConsumer(this);
            _missionMessenger.Remove(MissionEvent.TargetingTick, this);
            _missionMessenger.Remove(MissionEvent.DamagingTick, this);
            // A dead unit already left its squad and the target observer in Destroyed, so only a
            // unit that is still alive is removed here.
            if (AliveState == AliveState.Alive)
                RemoveFromObservers();
            _buffBlock.Dispose();
        }
    }
}
