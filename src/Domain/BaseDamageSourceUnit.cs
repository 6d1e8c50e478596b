/*
 * Provides the shared base for units that attack or heal. Target finding is delegated to a scan
 * block that the constructor builds through TargetScanBlockFactory. The unit re-raises the block's
 * target-found and aggression-mode events as its own events. Range, damage and type attributes are
 * cached in fields and refreshed by the attribute change callbacks, and range changes also push
 * the scan block to rescan. The scan block follows the unit's lifecycle: Restored activates it,
 * Destroyed deactivates it and reports the kill to MissionMessenger, and Disposed disposes it and
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain
{
    public abstract class BaseDamageSourceUnit : BaseUnit, IAgrRangeDamageSource, IDamager
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly DamageService _damageService;
        private readonly TargetScanBlockFactory _targetScanBlockFactory;

        private ITargetScanBlock<ITarget> _targetScanBlock;
        private StateSet _stateSet;
        private float _attackRange;
        private float _agrRange;
        private DamageType _damageType;
        private float _healFollowRange;
        private HealType _healType;
        private int _damage;
        private int _damageBonusPerTile;

        public abstract bool IsFogged { get; }
        public abstract event Action<bool> OnIsFoggedChanged;

        public event EventHandler OnAggressionModeChanged;
        public event EventHandler<AttackTargetFoundEventArgs> OnAttackTargetFound;
        public event EventHandler<StrikeEventArgs> OnStrike;

        public bool InAggressionMode => _targetScanBlock.InAggressionMode;
        public string BulletCode => Data.BulletCode;
        public ITarget Target => _targetScanBlock.Target;
        public float Distance => _targetScanBlock.DistanceToTarget;
        public TargetType TargetType => _targetScanBlock.TargetType;

        public string[] TargetTags =>
            GetAttributeValue<string[]>(AttributeEnum.TargetTags);

        public float AttackRange => _attackRange;
        public float AgrRange => _agrRange;
        public int DamageValue => _damage;
        public int DamageBonusPerTile => _damageBonusPerTile;
        public DamageType DamageType => _damageType;
        public float HealFollowRange => _healFollowRange;
        public HealType HealType => _healType;

        /// <summary>
        /// The setter only calls StateSetChanged when the new set differs from the current one, so
        /// recalculating to the same set raises nothing.
        /// </summary>
        public StateSet StateSet
        {
            get => _stateSet;
            private set
            {
                if (_stateSet == value) return;

                _stateSet = value;
                StateSetChanged();
            }
        }

        public ISquad TargetSquad => _targetScanBlock.TargetSquad;

        protected BaseDamageSourceUnit(
            IUnitData unitData,
            Vector2 position,
            IUnitSquad unitSquad,
            bool canRestore,
            bool isResurrectable,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver,
            List<Perk> initialPerks = null
            ) : base(
            unitData,
            position,
            unitSquad,
            canRestore,
            isResurrectable,
            null,
            missionMessenger,
            gameDataManager,
            targetObserver,
            missionStatisticService,
            itemService,
            perkService,
            damageForwardService,
            chainHitService,
            buffService,
            buffFactory,
            tickObserver,
            deathObserver,
            initialPerks
            )
        {
            _missionMessenger = missionMessenger;
            _damageService = damageService;
            _targetScanBlockFactory = targetScanBlockFactory;

            // Writes the field rather than the property, so StateSetChanged is not called while
            // the object is still being constructed.
            _stateSet = CalculateStateSet(AttributeBlock.GetAttributeValue<BehaviourMode>(AttributeEnum.BehaviourMode));

            // The scan block starts active only if the unit is alive. It reads the AttributeBlock
            // and PositionBlock set up by the base constructor.
            InitTargetScanBlock();

            _attackRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
            _agrRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AgrRange);
            _damageType = AttributeBlock.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            // The heal follow range is derived from attack range times
            // Constants.HealFollowRangeMultiplier. AttributeFloatValueChanged recomputes it with
            // the same formula whenever attack range changes.
            _healFollowRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange) * Constants.HealFollowRangeMultiplier;
            _healType = AttributeBlock.GetAttributeValue<HealType>(AttributeEnum.HealType);
            _damage = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Damage);
            _damageBonusPerTile = AttributeBlock.GetAttributeValue<int>(AttributeEnum.DamageBonusPerTile);
        }

        /// <summary>
        /// Reads the damage type from the attribute block and lets DamageHelper resolve the hit
        /// with the bullet code and distance. It then raises OnStrike with the resulting damage
        /// info and the target.
        /// </summary>
        public virtual void Strike(IAttackTarget lockedTarget, float damageDistance)
        {
            var damageType = GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            DamageHelper.Strike(this, lockedTarget, damageType, Data.BulletCode, _damageService, out var damageInfo, damageDistance);
            OnStrike?.Invoke(this, new StrikeEventArgs(damageInfo, lockedTarget));
        }

        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            // The base handler runs first, and only afterwards are the cached fields updated.
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);

            switch (attributeCode)
            {
                case AttributeEnum.AgrRange:
                    _agrRange = newValue;
                    // A range change asks the scan block to speed up its scan, so targets get
                    // rechecked against the new range.
                    SpeedUpScan();
                    break;
                case AttributeEnum.AttackRange:
                    _attackRange = newValue;
                    _healFollowRange = newValue * Constants.HealFollowRangeMultiplier;
                    SpeedUpScan();
                    break;
            }
        }

        public override void AttributeIntegerValueChanged(AttributeEnum attributeEnum, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeEnum, newValue, oldValue);

            switch (attributeEnum)
            {
                case AttributeEnum.Damage:
                    _damage = newValue;
                    // Damage changes are also reported to DamageService with both the old and new
                    // values. DamageBonusPerTile is only cached.
                    _damageService.DamageChanged(newValue, oldValue);
                    break;
                case AttributeEnum.DamageBonusPerTile:
                    _damageBonusPerTile = newValue;
                    break;
            }
        }

        public override void AttributeEnumValueChanged<T>(AttributeEnum attributeCode, T newValue, T oldValue)
        {
            base.AttributeEnumValueChanged(attributeCode, newValue, oldValue);

            switch (attributeCode)
            {
                case AttributeEnum.BehaviourMode:
                    // The generic value is cast through object to the concrete enum, so T must be
                    // exactly that enum type or the cast throws. The new StateSet goes through the
                    // property, so StateSetChanged fires only on a real change.
                    StateSet = CalculateStateSet((BehaviourMode)(object)newValue);
                    break;
                case AttributeEnum.DamageType:
                    _damageType = (DamageType)(object)newValue;
                    break;
                case AttributeEnum.HealType:
                    _healType = (HealType)(object)newValue;
                    break;
            }
        }

        protected void SpeedUpScan()
        {
            // The null check lets this run while _targetScanBlock is still unset.
            _targetScanBlock?.SpeedUpScan();
        }

        public bool HasTargetInAttackRange()
        {
            return _targetScanBlock.HasTargetInAttackRange();
        }

        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            // The scan block is advanced on each targeting tick, after the base class handles the
            // tick.
            _targetScanBlock.OnUpdate(gameSpeed, deltaTime);
        }

        protected override void Damaged(IDamageSource damageSource)
        {
            base.Damaged(damageSource);
            // Passes the damage source on to the scan block so targeting can react to whoever hit
            // the unit.
            _targetScanBlock.Damaged(damageSource);
        }

        protected override void Restored()
        {
            base.Restored();
            _targetScanBlock.Activate();
        }

        protected override void Destroyed()
        {
            base.Destroyed();
            _targetScanBlock.Deactivate();
            // The unit type decides which messenger event is raised. Both events carry
            // LastDamageSender as the killer.
            if (Data.UnitType.IsOrx())
                _missionMessenger.OrxUnitDestroyed(LastDamageSender, this);
            else
                _missionMessenger.WarriorDestroyed(LastDamageSender, this);
        }

        public void SetEnemySquad(ISquad squad)
        {
            // Only an AgrRangeSquadTargetScanBlock accepts an enemy squad. With any other block
            // type this call does nothing.
            if (_targetScanBlock is AgrRangeSquadTargetScanBlock agrRangeSquadTargetScanBlock)
                agrRangeSquadTargetScanBlock.SetTargetSet(squad);
        }

        protected virtual void StateSetChanged()
        {
        }

        private void InitTargetScanBlock()
        {
            _targetScanBlock = _targetScanBlockFactory.Create(this, AliveState == AliveState.Alive, Data.UnitType.IsOrx(), AttributeBlock, PositionBlock);

            _targetScanBlock.OnTargetFound += TargetScanBlockOnTargetFound;
            _targetScanBlock.OnAggressionModeChanged += TargetScanBlockOnAggressionModeChanged;
        }

        private void TargetScanBlockOnTargetFound()
        {
            // OnAttackTargetFound is raised only outside aggression mode, and only when the found
            // target is an IAttackTarget.
            if (!_targetScanBlock.InAggressionMode && _targetScanBlock.Target is IAttackTarget target)
                OnAttackTargetFound?.Invoke(this, new AttackTargetFoundEventArgs(target));
        }

        private void TargetScanBlockOnAggressionModeChanged(object sender, EventArgs eventArgs)
        {
            OnAggressionModeChanged?.Invoke(this, eventArgs);
        }

        private void DisposeTargetScanBlock()
        {
            // The block is disposed first and then both event handlers are removed.
            _targetScanBlock.Dispose();

            _targetScanBlock.OnTargetFound -= TargetScanBlockOnTargetFound;
            _targetScanBlock.OnAggressionModeChanged -= TargetScanBlockOnAggressionModeChanged;
        }

        protected override void Disposed()
        {
            base.Disposed();
            DisposeTargetScanBlock();
        }
    }
}
