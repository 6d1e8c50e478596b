/*
 * A castle tower that occupies grid cells as an obstacle, scans for targets and strikes them, and
 * hands its per-tick behaviour to a state block. The constructor caches attribute values into
 * fields and builds the buff, target-scan and state blocks. It then registers the tower with the
 * target, obstacle and anti-decoration observers, the tick observer and the mission messenger's
 * DamagingTick event. Targeting, damaging and plain ticks are forwarded to the state block, and
 * attribute-change callbacks keep the cached fields in sync. Destroyed, Restored and Disposed
 * remove and restore the observer registrations, while damage-triggered buffs and vampire heals
 * are passed on to the owning castle.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Buildings.TowerBuilding.States;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Buildings.TowerBuilding
{
    public class Tower : BaseBuilding, IDamageSource, IEntityWithObstacle, IEntityWithTarget, IEntityAntiDecor,
        IConsumer<DamagingTickEventArgs, MissionEvent>, ITargetingTickConsumer, IDamager, ICastlePart, IDynamicAntiFog, IRevealEntity, ITickConsumer, IEntityToBuff
    {
        #region Fields

        /// <summary>
        /// Services kept so that Destroyed, Restored and Disposed can undo or repeat the
        /// registrations made in the constructor.
        /// </summary>
        private readonly ITickObserver _tickObserver;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly RevealObserver _revealObserver;
        private readonly ITargetObserver _targetObserver;
        private readonly IObstacleObserver _obstacleObserver;
        private readonly DamageService _damageService;

        /// <summary>
        /// Per-tower blocks built in the constructor: position, target scanning, state transitions
        /// and buffs.
        /// </summary>
        private readonly StaticPositionBlock _positionBlock;
        private readonly AttackRangeTargetScanBlock _targetScanBlock;
        private readonly IStateBlock _stateBlock;
        private readonly BuffBlock _buffBlock;

        /// <summary>
        /// Set only through SetEventsMediator. Strike, AttackBlocked and AttributeElementChanged
        /// dereference it, so a tower mediator must be set before any of them runs.
        /// </summary>
        private ITowerEventMediator _mediator;

        /// <summary>
        /// Cached attribute values, filled in the constructor and updated by the
        /// Attribute*ValueChanged callbacks.
        /// </summary>
        private int _antiFogRange;
        private int _revealRange;
        private float _attackRange;
        private float _agrRange;
        private int _damage;
        private int _damageBonusPerTile;
        private DamageType _damageType;
        private Castle _castle;
        private HashSet<Cell> _attackSquare;
        private bool _isAoe;

        /// <summary>
        /// Cells the tower occupies. The same array is exposed as obstacle cells and
        /// anti-decoration cells, and PathCells is built from it.
        /// </summary>
        private readonly Cell[] _cells;

        /// <summary>
        /// Set only when the tower is built from a corner; it stays null for towers built from a
        /// position.
        /// </summary>
        public readonly Corner Corner;

        #endregion

        #region Properties

        /// <summary>
        /// Narrows the base model to TowerModel; the constructor always passes a TowerModel.
        /// </summary>
        public new TowerModel BuildingModel => (TowerModel) base.BuildingModel;
        public string[] Tags => AttributeBlock.GetAttributeValue<string[]>(AttributeEnum.Tags);
        public Castle Castle => _castle;

        /// <summary>
        /// The owning castle acts as the tower's squad.
        /// </summary>
        public ISquad Squad => _castle;
        public Vector2 AimPosition => _positionBlock.Position;
        public Point Location => _positionBlock.Location;
        public Vector2 Position => _positionBlock.Position;
        public Cell CenterCell => _positionBlock.Cell;
        public HashSet<Point> Locations => _positionBlock.Locations;

        public Cell[] ObstacleCells => _cells;
        /// <summary>
        /// Fixed obstacle rules: the tower blocks Boreal pathing but never blocks approaching Orx.
        /// </summary>
        public bool IsObstacleForBoreal => true;
        public bool IsObstacleForApproachingOrx => false;
        /// <summary>
        /// A separate set copied from the cell array in the constructor.
        /// </summary>
        public HashSet<Cell> PathCells { get; }

        public HashSet<Cell> AttackSquare => _attackSquare;

        public int AntiFogRange => _antiFogRange;
        public Point[] AdditionalAntiFogPoints => null;

        public string[] TargetTags => this.GetAttributeValue<string[]>(AttributeEnum.TargetTags);

        public bool IsAoe => _isAoe;
        public ITarget Target => _targetScanBlock.Target;
        public float Distance => _targetScanBlock.DistanceToTarget;
        public TargetType TargetType => _targetScanBlock.TargetType;
        public ISquad TargetSquad => _targetScanBlock.TargetSquad;
        public bool InAggressionMode => _targetScanBlock.InAggressionMode;

        public float AttackRange => _attackRange;
        public float AgrRange => _agrRange;
        public DamageType DamageType => _damageType;
        /// <summary>
        /// True whenever the castle reports any attack blocker other than None. The deactivated
        /// state polls this value to know when to leave.
        /// </summary>
        public bool IsAttackBlocked => Castle.AttackBlockerType != AttackBlockerType.None;

        public Cell[] AntiDecorationCells => _cells;

        public int RevealRange => _revealRange;
        public bool IsInvisible => false;
        /// <summary>
        /// Reading this always throws; the tower does not support being revealed.
        /// </summary>
        public bool IsRevealed => throw new NotSupportedException();

        public int DamageValue => _damage;
        public int DamageBonusPerTile => _damageBonusPerTile;

        public IRestoreProvider RestoreProvider => null;

        #endregion

        #region Events

        public event Action OnInvisibleChanged;
        public event EventHandler<StrikeEventArgs> OnStrike;
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged;
        public event EventHandler OnIsAoeChanged;
        public event EventHandler OnAggressionModeChanged;

        #endregion

        #region Constructors

        // Описывает создание башни, если расположение задано в сетке
        public Tower(Corner corner, Castle castle, bool isMissionObjective,
            // Domain
            IGameDataManager gameDataManager, IObstacleObserver obstacleObserver, ITargetObserver targetObserver,
            ITickObserver tickObserver, MissionMessenger missionMessenger, MissionStatisticService missionStatisticService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver, IDeathObserver deathObserver,
            ItemService itemService, IBuffFactory buffFactory, IBuffService buffService, DamageService damageService)
            : this(GameDataManager.Instance.Towers.GetItem(GameDataManager.Instance.Settings.DefaultTowerCode), corner,
                corner.ToV2(), ObstacleCellCalculator.GetTowerCells(corner), castle, isMissionObjective,
                gameDataManager, obstacleObserver, targetObserver, tickObserver, missionMessenger, missionStatisticService,
                perkService, damageForwardService, chainHitService, antiDecorationObserver, revealObserver, deathObserver,
                itemService, buffFactory, buffService, damageService)
        {
        }

        // Описывает создание башни, если расположение задано двумя координатами
        public Tower(Vector2 position, Castle castle, Cell[] cells, bool isMissionObjective,
            // Domain
            IGameDataManager gameDataManager, IObstacleObserver obstacleObserver, ITargetObserver targetObserver,
            ITickObserver tickObserver, MissionMessenger missionMessenger, MissionStatisticService missionStatisticService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver, IDeathObserver deathObserver,
            ItemService itemService, IBuffFactory buffFactory, IBuffService buffService, DamageService damageService)
            : this(GameDataManager.Instance.Towers.GetItem(GameDataManager.Instance.Settings.DefaultTowerCode), null, position, cells,
                castle, isMissionObjective, gameDataManager, obstacleObserver, targetObserver, tickObserver, missionMessenger,
                missionStatisticService, perkService, damageForwardService, chainHitService, antiDecorationObserver,
                revealObserver, deathObserver, itemService, buffFactory, buffService, damageService)
        {
        }

        // Описывает создание почти любой башни
        private Tower(TowerModel towerModel, Corner corner, Vector2 position,
            Cell[] cells, Castle castle, bool isMissionObjective,
            // Domain
            IGameDataManager gameDataManager, IObstacleObserver obstacleObserver, ITargetObserver targetObserver,
            ITickObserver tickObserver, MissionMessenger missionMessenger, MissionStatisticService missionStatisticService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver, RevealObserver revealObserver, IDeathObserver deathObserver,
            ItemService itemService, IBuffFactory buffFactory, IBuffService buffService, DamageService damageService)
            : base(EntityType.Tower, towerModel, true, false, true, isMissionObjective, PerkTarget.Castle, null,
                gameDataManager, missionStatisticService, perkService, damageForwardService, chainHitService, missionMessenger, deathObserver)
        {
            // Dependencies are stored before the blocks below are created, because those blocks
            // and the later callbacks use them.
            _castle = castle;
            _gameDataManager = gameDataManager;
            _targetObserver = targetObserver;
            _revealObserver = revealObserver;
            _damageService = damageService;
            _tickObserver = tickObserver;
            _missionMessenger = missionMessenger;

            _obstacleObserver = obstacleObserver;


            // The cell array is kept as given, while PathCells gets its own HashSet copy.
            _cells = cells;
            PathCells = new HashSet<Cell>(_cells);

            // The null corner comes from the position-based constructor, which builds the position
            // block from a raw Vector2.
            if (corner == null)
            {
                _positionBlock = new StaticPositionBlock(position);
            }
            else
            {
                Corner = corner;
                _positionBlock = new StaticPositionBlock(corner);
            }

            // AoE is derived from the AoeRange attribute: 1.5 gives true and 0 gives false.
            _attackSquare = GetAttackSquare(_positionBlock.Cell, this.GetAttributeValue<float>(AttributeEnum.AttackRange));
            _isAoe = GetIsAoe(this.GetAttributeValue<float>(AttributeEnum.AoeRange));

            // Fog, reveal and damage values are cached here; AttributeIntegerValueChanged keeps
            // them current.
            _antiFogRange = this.GetAttributeValue<int>(AttributeEnum.AntiFogRange);
            _revealRange = this.GetAttributeValue<int>(AttributeEnum.RevealRange);

            _damage = this.GetAttributeValue<int>(AttributeEnum.Damage);
            _damageBonusPerTile = this.GetAttributeValue<int>(AttributeEnum.DamageBonusPerTile);

            _buffBlock = new BuffBlock(this, missionMessenger, itemService, gameDataManager, buffFactory, buffService, false);

            // The scan rate comes from the tower settings in game data. The aggression-mode event
            // is forwarded so the tower raises its own OnAggressionModeChanged.
            _targetScanBlock = new AttackRangeTargetScanBlock(this, true, AttributeBlock, _positionBlock, targetObserver,
                gameDataManager.Settings.TowerTargetSearchRateSec);
            _targetScanBlock.OnAggressionModeChanged += TargetScanBlockOnAggressionModeChanged;
            _targetScanBlock.SpeedUpScan();

            // The tower is registered as a target, obstacle and anti-decoration entity, is
            // announced to the mission, and joins the targeting-tick, tick and DamagingTick feeds.
            // Disposed removes the tick and DamagingTick subscriptions.
            _targetObserver.RegisterTarget(this);
            obstacleObserver.RegisterTarget(this);
            antiDecorationObserver.RegisterTarget(this);
            missionMessenger.TowerAdded(this);
            _tickObserver.RegisterTargetingTickConsumer(this);
            _tickObserver.RegisterTickConsumer(this);
            missionMessenger.Register<DamagingTickEventArgs>(MissionEvent.DamagingTick, this);

            // The state block is created after the scan block because it receives that block as a
            // constructor argument.
            _stateBlock = new TowerStateBlock(this, AttributeBlock, _targetScanBlock, missionMessenger, targetObserver);

            // These caches are later kept in sync by AttributeFloatValueChanged and
            // AttributeEnumValueChanged.
            _attackRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
            _agrRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AgrRange);
            _damageType = AttributeBlock.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The tower does not react to buffs being added or removed.
        /// </summary>
        public void BuffAdded(IBuff buff)
        {
        }

        public void BuffRemoved(IBuff buff)
        {
        }

        /// <summary>
        /// Used by TowerStateFactory to choose between the idle and fighting states.
        /// </summary>
        public bool HasTargetInAttackRange()
        {
            return _targetScanBlock.HasTargetInAttackRange();
        }

        public override string ToString()
        {
            return $"{GetType().Name}: EntityId={Id}, Position={Position}, IsAlive={AliveState}";
        }

        /// <summary>
        /// Builds one arrow damage info from the model's bullet code and the given distance. Only
        /// ray towers apply damage here, immediately. For every other damage type no damage is
        /// dealt in this method; the info goes only to the mediator and to OnStrike subscribers.
        /// </summary>
        public void Strike(IAttackTarget lockedTarget, float damageDistance)
        {
            var info = new ArrowDamageInfo<Tower>(this, BuildingModel.BulletCode, damageDistance);
            if (DamageType == DamageType.Ray)
            {
                lockedTarget.Damage(info);
            }

            _mediator.OnStrike(lockedTarget, info);
            OnStrike?.Invoke(this, new StrikeEventArgs(info, lockedTarget));
        }

        // Может ли данная башня быть изменена на более улучшеную?
        // Под улучшеной башней подразумевается любая башня, которая не является стандартной
        public bool CanBeReplaced(string towerCode)
        {
            return towerCode != BuildingModel.Code &&
                   BuildingModel.Code == GameDataManager.Instance.Settings.DefaultTowerCode;
        }

        /// <summary>
        /// Life-steal heals are routed to the castle instead of healing the tower itself.
        /// </summary>
        public override void Vampire(VampireHealInfo vampireHealInfo)
        {
            _castle.Vampire(vampireHealInfo);
        }

        /// <summary>
        /// The base damage is applied first. Then each AddBuffOnDamage entry is resolved against
        /// game data using the attacker's id. Entries that resolve add their buff to the castle,
        /// entries that fail are skipped, and a null array adds nothing.
        /// </summary>
        public override void Damage(IDamageInfo damageInfo)
        {
            base.Damage(damageInfo);
            if (damageInfo.AddBuffOnDamage != null)
            {
                for (var i = 0; i < damageInfo.AddBuffOnDamage.Length; i++)
                {
                    if (BuffHelper.TryGetAddBuffOnDamageBuffData(damageInfo.AddBuffOnDamage[i], _gameDataManager, damageInfo.DamageSource.Id,
                        out var buffData))
                    {
                        _castle.AddBuff(buffData);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the buff to the tower's buff block with the flag set to false.
        /// </summary>
        public void AddBuff(IBuffData buffData)
        {
            _buffBlock.AddBuff(buffData, false);
        }

        /// <summary>
        /// Replaces the owning castle. A false flag never reverts an earlier conversion to mission
        /// objective.
        /// </summary>
        public void UpdateCastle(Castle castle, bool isMissionObjective)
        {
            _castle = castle;
            if (isMissionObjective)
            {
                ConvertToMissionObjective();
            }
        }

        /// <summary>
        /// Subtracts the cached Damage value from the attribute's current value; a current value of
        /// 15 with a cached 10 gives 5. TowerStateFactory picks the ray cooling state when this is
        /// above zero.
        /// </summary>
        public int GetIncreasedDamageAmount()
        {
            var damage = this.GetAttributeCurrentValue<int>(AttributeEnum.Damage);
            return damage - _damage;
        }

        /// <summary>
        /// The scan runs first so that the state block acts on this tick's target result.
        /// </summary>
        public void OnTargetingTick(float gameSpeed, float deltaTime)
        {
            _targetScanBlock.OnUpdate(gameSpeed, deltaTime);
            _stateBlock.OnTargetingTick();
        }

        /// <summary>
        /// Delivered through the DamagingTick subscription made in the constructor.
        /// </summary>
        public void Consume(DamagingTickEventArgs eventArgs)
        {
            _stateBlock.OnDamagingTick(eventArgs.GameSpeed, eventArgs.DeltaTime);
        }

        public void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            _stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
        }

        /// <summary>
        /// The mediator is always told, but the deactivated icon is requested only while the
        /// building is alive.
        /// </summary>
        public void AttackBlocked()
        {
            _mediator.OnAttackBlocked();
            if (CurrentBuildingState == BuildingState.Alive)
            {
                _missionMessenger.Invoke(new AddTowerDeactivatedIconEventArgs(this));
            }
        }

        /// <summary>
        /// The tower cannot be revealed, so both reveal calls always throw.
        /// </summary>
        public void Reveal()
        {
            throw new NotSupportedException();
        }

        public void CancelReveal()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Damage changes also pass the old and new values to the damage service. AntiFogRange
        /// changes raise OnAntiFogRangeChanged. RevealRange changes re-evaluate the reveal observer
        /// registration, so a range dropping to 0 removes the tower from it.
        /// </summary>
        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            switch (attributeCode)
            {
                case AttributeEnum.Damage:
                    _damage = newValue;
                    _damageService.DamageChanged(newValue, oldValue);
                    break;
                case AttributeEnum.DamageBonusPerTile:
                    _damageBonusPerTile = newValue;
                    break;
                case AttributeEnum.AntiFogRange:
                    _antiFogRange = newValue;
                    OnAntiFogRangeChanged?.Invoke();
                    break;
                case AttributeEnum.RevealRange:
                    _revealRange = newValue;
                    UpdateRevealObserver();
                    break;
            }
        }

        /// <summary>
        /// Taunt changes are pushed to the target observer so targeting sees the new taunt value.
        /// </summary>
        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
            if (attributeCode == AttributeEnum.Taunt)
            {
                _targetObserver.UpdateTargetTaunt(this);
            }
        }

        /// <summary>
        /// AttackRange rebuilds the attack square. AoeRange recomputes IsAoe and raises
        /// OnIsAoeChanged even when the flag's value does not change.
        /// </summary>
        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);
            switch (attributeCode)
            {
                case AttributeEnum.AttackRange:
                    _attackRange = newValue;
                    _attackSquare = GetAttackSquare(_positionBlock.Cell, newValue);
                    break;
                case AttributeEnum.AgrRange:
                    _agrRange = newValue;
                    break;
                case AttributeEnum.AoeRange:
                    _isAoe = GetIsAoe(newValue);
                    OnIsAoeChanged?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// The mediator receives the new element code for every element attribute change, whatever
        /// the attribute code is.
        /// </summary>
        public override void AttributeElementChanged(AttributeEnum attributeCode, Element newValue, Element oldValue)
        {
            base.AttributeElementChanged(attributeCode, newValue, oldValue);
            _mediator.ElementChanged(newValue.Code);
        }

        /// <summary>
        /// The generic value is boxed to object before the cast to DamageType, and only the
        /// DamageType attribute is cached. The new type decides between ray and shooting the next
        /// time the factory builds a fighting state.
        /// </summary>
        public override void AttributeEnumValueChanged<T>(AttributeEnum attributeCode, T newValue, T oldValue)
        {
            base.AttributeEnumValueChanged(attributeCode, newValue, oldValue);
            if (attributeCode == AttributeEnum.DamageType)
                _damageType = (DamageType)(object)newValue;
        }

        /// <summary>
        /// The target observer is refreshed so it sees the tower's new mission-objective status.
        /// </summary>
        protected override void OnConvertToMissionObjective()
        {
            base.OnConvertToMissionObjective();
            _targetObserver.UpdateTargetIsMissionObjective(this);
        }

        #endregion

        #region Private methods

        private static HashSet<Cell> GetAttackSquare(Cell centerCell, float attackRange)
        {
            return null;
        }

        private bool GetIsAoe(float arrowAoeRange)
        {
            return arrowAoeRange > 0;
        }

        /// <summary>
        /// Re-raises the scan block's event with the tower as sender.
        /// </summary>
        private void TargetScanBlockOnAggressionModeChanged(object sender, EventArgs eventArgs)
        {
            OnAggressionModeChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// The reveal registration is re-checked on every building state change, so a destroyed
        /// tower stops revealing.
        /// </summary>
        protected override void BuildingStateChanged()
        {
            base.BuildingStateChanged();
            UpdateRevealObserver();
        }

        /// <summary>
        /// On restore, the castle is notified and the deactivated icon returns if the castle still
        /// blocks attacks. The tower then re-registers as target and obstacle and its scan block is
        /// reactivated, reversing Destroyed.
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            _castle?.OnTowerRestored();
            if (Castle.AttackBlockerType != AttackBlockerType.None)
            {
                _missionMessenger.Invoke(new AddTowerDeactivatedIconEventArgs(this));
            }

            _targetObserver.RegisterTarget(this);
            _obstacleObserver.RegisterTarget(this);
            _targetScanBlock.Activate();
        }

        /// <summary>
        /// Destruction resets the current Damage value back to the attribute value, stops scanning,
        /// removes the deactivated icon, and then leaves the target, obstacle and reveal observers.
        /// </summary>
        protected override void Destroyed()
        {
            base.Destroyed();
            AttributeBlock.ResetAttributeCurrentValueToValue<int>(AttributeEnum.Damage);
            _targetScanBlock.Deactivate();
            _missionMessenger.Invoke(new RemoveTowerDeactivatedIconEventArgs(this));

            RemoveFromObservers();
        }

        /// <summary>
        /// The tower stays registered only while alive with a positive RevealRange. A range of 3
        /// while alive registers it; a range of 0, or any non-alive state, deletes it.
        /// </summary>
        private void UpdateRevealObserver()
        {
            if (CurrentBuildingState == BuildingState.Alive && RevealRange > 0)
            {
                _revealObserver?.RegisterRevealEntity(this);
            }
            else
            {
                _revealObserver?.DeleteRevealEntity(this);
            }
        }

        private void RemoveFromObservers()
        {
            _targetObserver.DeleteTarget(this);
            _obstacleObserver.DeleteTarget(this);
            _revealObserver.DeleteRevealEntity(this);
        }

        /// <summary>
        /// Observer removal runs only for a still-alive tower, because Destroyed already removed a
        /// dead one. Tick and DamagingTick subscriptions are always removed before the scan and
        /// state blocks are disposed.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            if (AliveState == AliveState.Alive)
            {
                RemoveFromObservers();
            }

            _tickObserver.RemoveTargetingTickConsumer(this);
            _tickObserver.RemoveTickConsumer(this);
            _missionMessenger.Remove(MissionEvent.DamagingTick, this);

            _targetScanBlock.Dispose();
            _stateBlock.Dispose();
        }

        #endregion
        
        /// <summary>
        /// The `as` cast leaves _mediator null when the given mediator is not a tower mediator.
        /// </summary>
        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            _mediator = mediator as ITowerEventMediator;
        }
    }
}
