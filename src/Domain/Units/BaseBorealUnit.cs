/*
 * Defines the common behaviour of a boreal unit on top of BaseUnit. The unit's work is split
 * across helper blocks: state, target scan, invisibility, collider, shop customer, potions and
 * element provider. The constructor builds them in a fixed order because later blocks read values
 * from earlier ones. Target changes arrive through TargetChanged and drive the bookkeeping for
 * collectable wonders, relic slots and contracts. Attribute change callbacks refresh the cached
 * combat values. Destroyed, Restored and the wave-defeated handler move the unit between death and
 * return. Disposed undoes the subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Blocks.BorealTargetScanBlock;
using Orx.Core.Domain.Blocks.ColliderBlocks;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Units
{
    /// <summary>
    /// Abstract boreal unit whose targeting, state, shopping, relic delivery and contract
    /// participation are handled by the blocks and reservation fields declared below.
    /// </summary>
    public abstract class BaseBorealUnit : BaseUnit, IBorealUnit, IRevealEntity
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly RevealObserver _revealObserver;
        private readonly DamageService _damageService;
        private readonly IRelicSlotObserver _relicSlotObserver;
        private readonly IGameDataManager _gameDataManager;
        private readonly IPerkService _perkService;

        /// <summary>
        /// Assigned in SetEventsMediator, not in the constructor. SoulsCountAdded, CollectSouls and
        /// TargetChanged use it without a null check, so a mediator must be set before they run.
        /// </summary>
        private IBorealUnitEventsMediator _unitEventsMediator;

        private readonly IUnitStateBlock _stateBlock;

        private readonly InvisibleBlock _invisibleBlock;
        private readonly BorealColliderBlock _colliderBlock;
        private readonly ShopCustomerBlock _shopCustomerBlock;
        private readonly PotionBlock _potionBlock;
        private readonly IBorealTargetScanBlock _targetScanBlock;
        private readonly ElementProviderBlock _elementProviderBlock;
        private readonly StateSet _stateSet;

        private readonly IBorealCamp _borealCamp;

        private int _revealRange;
        private string _weaponCode;
        /// <summary>
        /// Weapon perk that is currently applied. It is kept so UpdateWeaponPerk can replace or
        /// remove exactly this perk when another weapon is equipped.
        /// </summary>
        private Perk _currentWeaponPerk;
        private string _bulletCode;
        private int _damage;
        private int _damageBonusPerTile;
        private float _secondsToCollectTreasure;
        private int _maxPotionCount;
        private string _currentSkinName;
        
        private float _attackRange;
        private float _agrRange;
        private DamageType _damageType;
        private float _healFollowRange;
        private HealType _healType;
        
        /// <summary>
        /// Wonder target whose collection is in progress. It is set by StartWonderCollection and
        /// cleared by CancelWonderCollection.
        /// </summary>
        private ICollectableWonderTarget _collectingWonderTarget;
        /// <summary>
        /// Relic picked up by CollectWonder and carried until it is installed or dropped. While it
        /// is non-null, the reserved relic slot is kept.
        /// </summary>
        private RelicWonder _carriedRelicWonder;
        /// <summary>
        /// Empty relic slot reserved when a relic becomes the collectable target. The unit stays
        /// subscribed to its OnRelicInstalled event until the reservation is cancelled or the slot
        /// reports an install.
        /// </summary>
        private RelicSlot _reservedRelicSlot;
        private IContract _contract;

        /// <summary>
        /// Position the unit reappears at on Restored. Destroyed sets it to the ordered post after
        /// death, or to the current position otherwise.
        /// </summary>
        private Vector3 _restorePosition;

        /// <summary>
        /// At most one collectable target is reserved at a time. TryReserveCollectable does nothing
        /// while this is set.
        /// </summary>
        private TargetInfo _reservedCollectableWonderTarget;
        private int _currentLevel;
        /// <summary>
        /// Perk granted by the current level. It is tracked so that a later level-up can replace or
        /// remove it.
        /// </summary>
        private Perk _currentLevelPerk;

        public StateSet StateSet => _stateSet;
        
        public IState CurrentState => _stateBlock.CurrentState;
        public ICamp Camp => _borealCamp;
        public Cell OrderedPosition { get; private set; }

        /// <summary>
        /// Changing the post does not move the unit; the new cell is used when it goes home.
        /// </summary>
        public void UpdateOrderedPosition(Cell newOrderedPosition)
        {
            OrderedPosition = newOrderedPosition;
        }

        public string[] TargetTags => GetAttributeValue<string[]>(AttributeEnum.TargetTags);
        public ITarget Target => _targetScanBlock.Target?.Target;
        public TargetType TargetType => _targetScanBlock.Target?.TargetType ?? TargetType.NoTarget;
        /// <summary>
        /// Reads Distance from the scan block's TargetInfo without a null check, so callers should
        /// first confirm that Target is not null.
        /// </summary>
        public float Distance => _targetScanBlock.Target.Distance;
        /// <summary>
        /// Boreal units report no squad target; this is always null.
        /// </summary>
        public ISquad TargetSquad => null;
        public bool InAggressionMode => _targetScanBlock.InAggressionMode;
        public string UnitName { get; }
        public Guid? ConnectedCardId { get; }
        public int Experience { get; private set; }
        public int CollectedSouls => _shopCustomerBlock.CollectedSouls;
        public float SecondsToCollectTreasure => _secondsToCollectTreasure;
        public Guid BorealBuildingId => _borealCamp.BorealBuilding.Id;
        public override bool IsInvisible => _invisibleBlock.IsInvisible;
        public override bool IsRevealed => _invisibleBlock.IsRevealed;
        public int DesirableHealPotionRestoreAmount => _potionBlock.DesirableHealPotionRestoreAmount;
        public int MaxEquippedHealPotionCount => _maxPotionCount;
        public List<BorealHealPotion> EquippedHealPotions => _potionBlock.EquippedHealPotion;
        public RelicWonder CarriedRelicWonder => _carriedRelicWonder;
        public RelicSlot ReservedRelicSlot => _reservedRelicSlot;
        public IContract Contract => _contract;
        public TargetInfo ReservedCollectableWonderTarget => _reservedCollectableWonderTarget;
        public int RevealRange => _revealRange;
        public int DamageValue => _damage;
        public int DamageBonusPerTile => _damageBonusPerTile;

        /// <summary>
        /// Raises OnSkinChanged, with a null sender, only when the value actually differs.
        /// Assigning the same skin name twice raises nothing.
        /// </summary>
        public string CurrentSkinName
        {
            get => _currentSkinName;
            private set
            {
                if (_currentSkinName != value)
                {
                    _currentSkinName = value;
                    OnSkinChanged?.Invoke(null, new SkinChangedEventArgs(_currentSkinName));
                }
            }
        }

        public event EventHandler<StateChangedEventArgs> OnStateChanged;
        public event EventHandler<SkinChangedEventArgs> OnSkinChanged;
        public event EventHandler OnAggressionModeChanged;
        public event EventHandler<AttackTargetFoundEventArgs> OnAttackTargetFound;
        public event EventHandler<StrikeEventArgs> OnStrike;

        public string WeaponCode => _weaponCode;
        public string BulletCode => _bulletCode;
        
        public float AttackRange => _attackRange;
        public float AgrRange => _agrRange;
        public DamageType DamageType => _damageType;
        
        public float HealFollowRange => _healFollowRange;
        public HealType HealType => _healType;

        /// <summary>
        /// The base constructor receives the initial perks from the static GetInitialPerks, because
        /// instance state is not available before base() runs.
        /// </summary>
        protected BaseBorealUnit(IBorealUnitData unitData, Cell position, Cell orderedPosition, ICamp camp,
            IUnitSquad unitSquad, MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
            ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
            ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService,
            PathService pathService, RevealObserver revealObserver, IBorealShopService borealShopService,
            DamageService damageService, TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver, IDeathObserver deathObserver,
            IRelicSlotObserver relicSlotObserver, BorealNameService borealNameService)
            : base(unitData, position.ToV2(), unitSquad, true, true, ((IBorealCamp) camp).BorealBuilding,
                missionMessenger, gameDataManager, targetObserver, missionStatisticService, itemService, perkService,
                damageForwardService, chainHitService, buffService, buffFactory, tickObserver, deathObserver,
                GetInitialPerks(unitData, perkService, gameDataManager))
        {
            _missionMessenger = missionMessenger;
            _revealObserver = revealObserver;
            _damageService = damageService;
            _relicSlotObserver = relicSlotObserver;
            _gameDataManager = gameDataManager;
            _perkService = perkService;

            // A saved name is kept; only units without a name get a fresh one from the name
            // service.
            UnitName = unitData.Name ?? borealNameService.GetFreeName();

            _stateSet = CalculateStateSet(AttributeBlock.GetAttributeValue<BehaviourMode>(AttributeEnum.BehaviourMode));

            // The scan block is told whether the unit starts alive, and it must exist before the
            // collider block, which reads its current target.
            _targetScanBlock =
                targetScanBlockFactory.CreateForBoreal(this, AliveState == AliveState.Alive);

            ConnectedCardId = unitData.ConnectedCardId;
            Experience = unitData.Experience;
            // Level is derived from experience; the same helper supplies the perk code tied to
            // that level.
            _currentLevel = BorealHelper.GetLevel(Experience, _gameDataManager, out var currentLevelPerkCode);

            if (!string.IsNullOrEmpty(currentLevelPerkCode))
            {
                _currentLevelPerk = perkService.GetPerk(currentLevelPerkCode);
            }

            _borealCamp = (IBorealCamp) camp;
            OrderedPosition = orderedPosition;

            _shopCustomerBlock = new ShopCustomerBlock(this, unitData.CollectedSouls, unitData.WeaponCode,
                gameDataManager,
                borealShopService);

            _potionBlock = new PotionBlock(this, unitData.HealPotionCodes, gameDataManager);

            // The state block must be created before the invisibility and collider blocks, since
            // both read IsInFightingState and IsInChasingState at construction.
            _stateBlock = StateBlockFactory.Create(this, AttributeBlock, missionMessenger, targetObserver, pathService,
                gameDataManager);
            _stateBlock.OnStateChanged += StateBlockOnStateChanged;

            _revealRange = AttributeBlock.GetAttributeValue<int>(AttributeEnum.RevealRange);

            // Converts a rate per minute into seconds per treasure; for example, 30 rpm gives 60 /
            // 30 = 2 seconds. A zero rate gives float infinity rather than an exception.
            _secondsToCollectTreasure = 60f / AttributeBlock.GetAttributeValue<float>(AttributeEnum.CollectTreasureRpm);

            // A unit starts hidden only when it is alive and not fighting;
            // StateBlockOnStateChanged recomputes the same condition on every state change.
            var isInvisible = !_stateBlock.IsInFightingState && AliveState == AliveState.Alive;
            var isStealth = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stealth);
            _invisibleBlock = new InvisibleBlock(isStealth, IsStunned, IsTaunt, isInvisible, false, this, revealObserver,
                InvisibleChanged);

            _colliderBlock = new BorealColliderBlock(SetIsObstacleColliderActive, _stateBlock.IsInFightingState,
                _stateBlock.IsInChasingState, _targetScanBlock.Target);
            InitObstacleColliderIsActive(_colliderBlock.ObstacleColliderIsActive);

            _attackRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
            _agrRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AgrRange);
            _damageType = AttributeBlock.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            
            _damage = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Damage);
            _damageBonusPerTile = AttributeBlock.GetAttributeValue<int>(AttributeEnum.DamageBonusPerTile);

            // Heal follow range scales with attack range and is recomputed in
            // AttributeFloatValueChanged whenever attack range changes.
            _healFollowRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange) * Constants.HealFollowRangeMultiplier;
            _healType = AttributeBlock.GetAttributeValue<HealType>(AttributeEnum.HealType);

            _maxPotionCount = gameDataManager.Settings.BorealUnitMaxPotionCount;

            // The weapon perk is only remembered here, not added, because GetInitialPerks already
            // passed it to the base constructor.
            if (BorealHelper.TryGetWeapon(unitData, gameDataManager, out var weapon))
            {
                _weaponCode = weapon.Code;
                // Only a null weapon bullet code falls back to the unit data's bullet code here.
                _bulletCode = weapon.BulletCode ?? Data.BulletCode;

                var weaponPerk = string.IsNullOrEmpty(weapon.PerkCode)
                    ? null
                    : perkService.GetPerk(weapon.PerkCode);

                if (weaponPerk != null)
                {
                    _currentWeaponPerk = weaponPerk;
                }
            }
            else
            {
                _bulletCode = Data.BulletCode;
            }

            // The skin is set through the field directly, so no OnSkinChanged event fires during
            // construction.
            _currentSkinName = BorealHelper.GetSkinNameWithWeapon(Data, weapon);

            // Every defeated wave restores this unit; the subscription is removed in Disposed.
            missionMessenger.OnWaveDefeated += OnWaveDefeated;

            _elementProviderBlock = new ElementProviderBlock(Element, missionMessenger);
            _elementProviderBlock.Activate();
        }

        public void SoulsCountAdded(int value)
        {
            _unitEventsMediator.SoulsCountAdded(value);
        }

        /// <summary>
        /// Replaces the weapon, recomputes the bullet code and weapon perk, and switches the skin
        /// when the weapon yields a skin name.
        /// </summary>
        public void EquipWeapon(string weaponCode)
        {
            _weaponCode = weaponCode;
            var weapon =  _gameDataManager.BorealWeapons.GetItem(weaponCode);
            // Unlike the constructor, an empty bullet code also falls back to the unit data's
            // bullet code.
            _bulletCode = string.IsNullOrEmpty(weapon.BulletCode) ? Data.BulletCode : weapon.BulletCode;

            var weaponPerk = string.IsNullOrEmpty(weapon.PerkCode)
                ? null
                : _perkService.GetPerk(weapon.PerkCode);
            
            // Besides swapping the weapon perk, this removes every WeaponPolish perk, so polish
            // does not carry over to a new weapon.
            UpdateWeaponPerk(weaponPerk);
            
            var skinName = BorealHelper.GetSkinNameWithWeapon(Data, weapon);
            
            // When no skin name results, the current skin stays as it is.
            if (!string.IsNullOrEmpty(skinName))
            {
                ChangeSkin(skinName);
            }
        }

        public void EquipPotion(IBorealHealPotionProduct potionProduct)
        {
            _potionBlock.EquipPotion(potionProduct);
        }

        /// <summary>
        /// Buying and cancelling both end the shopping phase that TryReserveProduct started in the
        /// scan block, so each successful reservation should be closed by exactly one of them.
        /// </summary>
        public void BuyReservedProduct()
        {
            _shopCustomerBlock.BuyReservedProduct();
            _targetScanBlock.ShoppingFinished();
        }

        /// <summary>
        /// The scan block is told that shopping started only when a product was actually reserved.
        /// </summary>
        public bool TryReserveProduct(out IBorealShop shop)
        {
            if (_shopCustomerBlock.TryReserveProduct(out shop))
            {
                _targetScanBlock.ShoppingStarted();
                return true;
            }

            return false;
        }

        public void CancelReservedProduct()
        {
            _shopCustomerBlock.CancelReservedProduct();
            _targetScanBlock.ShoppingFinished();
        }

        public void CollectBounty(int bounty)
        {
            CollectSouls(bounty);
        }

        /// <summary>
        /// For a relic, this expects a slot already reserved by TryReserveCollectable. The slot is
        /// locked for delivery so that cancelling can drop it back to a plain reservation.
        /// </summary>
        public void StartWonderCollection(ICollectableWonderTarget collectableWonderTarget)
        {
            _collectingWonderTarget = collectableWonderTarget;
            _collectingWonderTarget.StartCollection();

            if (collectableWonderTarget.WonderType == WonderType.Relic)
            {
                _reservedRelicSlot.LockForRelicDelivery();
            }
        }

        public void CancelWonderCollection()
        {
            _collectingWonderTarget.CancelCollection();
            _collectingWonderTarget = null;

            // Once a relic is carried, its slot reservation is kept for the delivery, even when
            // collection is cancelled. Before that, cancelling only undoes the lock: the slot stays
            // reserved with the wonder, so a restart locks it again.
            if (_carriedRelicWonder == null)
            {
                _reservedRelicSlot?.Reserve();
            }
        }

        /// <summary>
        /// Requires a collection started by StartWonderCollection. Collecting a relic makes the
        /// unit its carrier and switches the scan block to relic delivery.
        /// </summary>
        public void CollectWonder()
        {
            _collectingWonderTarget.CollectableWonder.Collect();

            if (_collectingWonderTarget.WonderType == WonderType.Relic)
            {
                _carriedRelicWonder = (RelicWonder) _collectingWonderTarget.CollectableWonder;
                _targetScanBlock.RelicDeliveryStarted();
            }
        }

        /// <summary>
        /// Participant perks are added on joining and removed in CancelContractParticipation.
        /// Attack contracts with adaptation codes may also change the unit's element to suit the
        /// enemy.
        /// </summary>
        public void ParticipateInContract(IContract contract)
        {
            _contract = contract;

            if (contract.ParticipantPerks.Count > 0)
            {
                AddPerks(contract.ParticipantPerks);
            }

            if (contract is IAttackContract attackContract)
            {
                if (attackContract.AdaptationElementCodes?.Count > 0)
                {
                    TryApplyAdaptationElement(attackContract.GetEnemyElementCode(), attackContract.AdaptationElementCodes);
                }
            }
        }

        /// <summary>
        /// Removes the same participant perks that ParticipateInContract added, then forgets the
        /// contract. This is a no-op on the perks when there is no contract.
        /// </summary>
        public void CancelContractParticipation()
        {
            if(_contract?.ParticipantPerks.Count > 0)
            {
                RemovePerks(_contract.ParticipantPerks);
            }

            _contract = null;
        }

        /// <summary>
        /// Only the element code changes; the element keeps its current level. When no better
        /// adaptation is found, the element is left untouched.
        /// </summary>
        public void TryApplyAdaptationElement(ElementCode targetElementCode,
            IEnumerable<ElementCode> adaptationElementCodes)
        {
            var isAdaptationSucceed = ElementHelper.TryGetBestAdaptationElement(targetElementCode, Element.Code,
                adaptationElementCodes, _gameDataManager, out var adaptationElementCode);
            
            if (isAdaptationSucceed)
            {
                SetElement(new Element(adaptationElementCode, Element.Level));
            }
        }

        /// <summary>
        /// Experience only grows, and only an increase in level triggers perk and mediator updates.
        /// A jump over several levels fires a single LevelUp and applies only the new level's perk.
        /// </summary>
        public void CollectSouls(int souls)
        {
            Experience += souls;
            var newLevel = BorealHelper.GetLevel(Experience, _gameDataManager, out var currentLevelPerkCode);

            if (_currentLevel < newLevel)
            {
                _currentLevel = newLevel;
                UpdatePerkOnLevelUp(currentLevelPerkCode);
                _unitEventsMediator.LevelUp();
            }

            // The shop block keeps its own soul count, which is exposed as CollectedSouls,
            // separately from Experience.
            _shopCustomerBlock.CollectSouls(souls);
        }

        /// <summary>
        /// This is a no-op without a carried relic or while waiting to resurrect. Otherwise the
        /// relic is dropped at the current position, its reservation and the slot reservation are
        /// cancelled, and the unit leaves its contract.
        /// </summary>
        public void DropCarriedRelic()
        {
            if (_carriedRelicWonder == null || AliveState == AliveState.WaitingToResurrect)
                return;

            _carriedRelicWonder.DropRelic(Position);
            _carriedRelicWonder.CancelReserve();
            _carriedRelicWonder = null;

            CancelRelicSlotReserve();
            _contract?.TryRemoveParticipant(this);
        }

        /// <summary>
        /// Requires a carried relic and a reserved slot. The relic goes into the slot, and both
        /// references are cleared so new reservations can be made.
        /// </summary>
        public void InstallCarriedRelic()
        {
            _carriedRelicWonder.RelicInstalled();
            _reservedRelicSlot.InstallRelic(_carriedRelicWonder.Relic);
            _carriedRelicWonder = null;
            _reservedRelicSlot = null;
        }

        /// <summary>
        /// The mediator is notified first. The collider block then sees the new target, and
        /// reservation and contract changes are worked out against the previous target.
        /// </summary>
        public virtual void TargetChanged(TargetInfo oldTargetInfo)
        {
            _unitEventsMediator.OnTargetChanged();
            _colliderBlock.OnTargetChanged(_targetScanBlock.Target);
            TryReserveAndParticipateOnTargetChanged(oldTargetInfo, _targetScanBlock.Target);
        }

        public void AggressionModeChanged()
        {
            OnAggressionModeChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            _unitEventsMediator = (IBorealUnitEventsMediator) mediator;
        }

        /// <summary>
        /// Damage type is read from the attribute at strike time. Striking an attack wonder also
        /// registers this unit as a participant of that wonder.
        /// </summary>
        public void Strike(IAttackTarget lockedTarget, float damageDistance)
        {
            var damageType = GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            DamageHelper.Strike(this, lockedTarget, damageType, BulletCode, _damageService, out var damageInfo,
                damageDistance);

            if (lockedTarget is IAttackWonderTarget attackWonderTarget)
            {
                attackWonderTarget.AttackWonder.Participate(this);
            }

            OnStrike?.Invoke(this, new StrikeEventArgs(damageInfo, lockedTarget));
        }

        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            return _stateBlock.TryGetMoveMapDirection(out direction);
        }

        public void ForceTargetScan()
        {
            _targetScanBlock.ForceTargetScan();
        }

        /// <summary>
        /// The mediator hears about a reveal only when the invisibility block reports that the
        /// reveal took effect.
        /// </summary>
        public override void Reveal()
        {
            if(_invisibleBlock.TryReveal())
                _unitEventsMediator?.OnRevealed();
        }

        public override void CancelReveal()
        {
            _invisibleBlock.CancelReveal();
        }

        public void ChangeSkin(string skinName)
        {
            CurrentSkinName = skinName;
        }

        public override void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            base.AttributeBoolValueChanged(attributeCode, newValue, oldValue);
            _invisibleBlock.OnAttributeBoolValueChanged(attributeCode, newValue);
        }

        /// <summary>
        /// Keeps the cached values in line with attributes. A damage change is also passed to the
        /// damage service with both old and new values, and a reveal range change re-registers the
        /// unit with the reveal observer.
        /// </summary>
        public override void AttributeIntegerValueChanged(AttributeEnum attributeEnum, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeEnum, newValue, oldValue);

            switch (attributeEnum)
            {
                case AttributeEnum.Damage:
                    _damage = newValue;
                    _damageService.DamageChanged(newValue, oldValue);
                    break;
                
                case AttributeEnum.DamageBonusPerTile:
                    _damageBonusPerTile = newValue;
                    break;

                case AttributeEnum.RevealRange:
                    _revealRange = newValue;
                    // For example, a reveal range dropping to 0 removes the unit from the reveal
                    // observer.
                    UpdateRevealObserver();
                    break;
            }
        }

        /// <summary>
        /// Attack range and aggression range changes make the scan block scan sooner, so targets
        /// are re-evaluated against the new ranges.
        /// </summary>
        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);

            switch (attributeCode)
            {
                case AttributeEnum.AttackRange:
                    _attackRange = newValue;
                    _healFollowRange = newValue * Constants.HealFollowRangeMultiplier;
                    _targetScanBlock.SpeedUpScan();
                    break;
                
                case AttributeEnum.AgrRange:
                    _agrRange = newValue;
                    _targetScanBlock.SpeedUpScan();
                    break;
                
                case AttributeEnum.CollectTreasureRpm:
                    // Same seconds-per-treasure conversion as in the constructor: 120 rpm gives
                    // 0.5 seconds.
                    _secondsToCollectTreasure = 60f / newValue;
                    break;
            }
        }

        protected override void AddBuffOnDamage(IBuffData buffData)
        {
            AddBuff(buffData);
        }

        public override void LocationChanged(Point location)
        {
            base.LocationChanged(location);
            _unitEventsMediator?.OnLocationChanged(location);
        }

        /// <summary>
        /// The base update runs before the state block tick, so the state logic works on the
        /// already updated unit.
        /// </summary>
        protected override void Updated(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            _stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
        }

        /// <summary>
        /// Scanning runs before the state block's targeting tick, so the state logic acts on the
        /// freshest target.
        /// </summary>
        protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitTargetingTicking(gameSpeed, deltaTime);
            _targetScanBlock.OnUpdate(gameSpeed, deltaTime);

            _stateBlock.OnTargetingTick();
        }

        protected override void OnUnitDamagingTicking(float gameSpeed, float deltaTime)
        {
            base.OnUnitDamagingTicking(gameSpeed, deltaTime);
            
            _stateBlock.OnDamagingTick(gameSpeed, deltaTime);
        }

        /// <summary>
        /// Being damaged lets the scan block react to the damage source and lets the potion block
        /// react to the lost health.
        /// </summary>
        protected override void Damaged(IDamageSource damageSource)
        {
            base.Damaged(damageSource);
            _targetScanBlock.Damaged(damageSource);
            _potionBlock.Damaged();
        }

        /// <summary>
        /// A null heal source stops after the base handling. Otherwise, while this unit attacks a
        /// wonder, a different boreal unit that heals it joins that wonder as a participant;
        /// self-heals are excluded by the id check.
        /// </summary>
        protected override void Healed(IHealSource healSource)
        {
            base.Healed(healSource);
            
            if (healSource == null)
                return;

            if (Target != null && TargetType == TargetType.Attack && healSource.Id != Id)
            {
                if (Target is IAttackWonderTarget attackWonderTarget)
                {
                    if (healSource is IBorealUnit borealUnit)
                    {
                        attackWonderTarget.AttackWonder.Participate(borealUnit);
                    }
                }
            }
        }

        public bool HasTargetInAttackRange()
        {
            return _targetScanBlock.HasTargetInAttackRange();
        }

        /// <summary>
        /// Snapshots the data saved between missions. Only WeaponPolish perks are stored, because
        /// GetInitialPerks rebuilds the level and weapon perks from experience and weapon code.
        /// </summary>
        public CampaignBorealUnitData GetCampaignBorealUnitData()
        {
            var healPotionCodes = _potionBlock.EquippedHealPotion.Select(x => x.Code).ToArray();
            var persistentPerkCodes = GetPersistentPerkCodes();
            
            return new CampaignBorealUnitData(Experience, CollectedSouls, _weaponCode, healPotionCodes,
                persistentPerkCodes, UnitName);
        }

        /// <summary>
        /// Reverses Destroyed: the blocks are reactivated, the unit is moved to the position chosen
        /// at destruction, and its reveal registration is refreshed.
        /// </summary>
        protected override void Restored()
        {
            base.Restored();
            _targetScanBlock.Activate();
            _elementProviderBlock.Activate();
            UpdatePosition(_restorePosition);
            UpdateRevealObserver();
        }

        /// <summary>
        /// Base handling runs first. Scanning and element providing are then stopped, and the
        /// reveal registration is refreshed from the new state.
        /// </summary>
        protected override void Destroyed()
        {
            base.Destroyed();
            _targetScanBlock.Deactivate();
            _elementProviderBlock.Deactivate();
            
            UpdateRevealObserver();
            // A dead unit comes back at its ordered post; any other destroyed state keeps its
            // current position.
            _restorePosition = AliveState == AliveState.Dead ? OrderedPosition.ToV3() : Position.ToVector3();
            
            if (AliveState == AliveState.Dead)
            {
                // _targetScanBlock.Deactivate above has already cancelled the collectable
                // reservation through the target change.
                _reservedCollectableWonderTarget = null;
                
                // A dead unit cannot keep carrying a relic, so the relic is dropped where the unit
                // fell.
                if (_carriedRelicWonder != null)
                {
                    DropCarriedRelic();
                }
            }

            // The mission messenger is informed last, with the last damage sender as the killer.
            _missionMessenger.WarriorDestroyed(LastDamageSender, this);
        }

        protected override void ElementChanged(Element oldValue, Element newValue)
        {
            base.ElementChanged(oldValue, newValue);
            _elementProviderBlock.ElementChanged(oldValue, newValue);
        }

        /// <summary>
        /// Re-raises the state change with this unit as sender. Invisibility is updated so the unit
        /// hides only when alive and out of fight, and the collider block receives the new fight
        /// and chase flags with the current target.
        /// </summary>
        private void StateBlockOnStateChanged(object sender, StateChangedEventArgs e)
        {
            OnStateChanged?.Invoke(this, e);
            
            _invisibleBlock.OnStateChanged(!_stateBlock.IsInFightingState && AliveState == AliveState.Alive);
            _colliderBlock.OnStateChanged(_stateBlock.IsInFightingState, _stateBlock.IsInChasingState,
                _targetScanBlock.Target);
        }

        /// <summary>
        /// The pooled list goes back to the pool when the method ends, so its contents are copied
        /// out with ToArray before returning.
        /// </summary>
        private string[] GetPersistentPerkCodes()
        {
            using var disposable = ListPool<string>.Get(out var perkCodes);
            var perksCount = Perks.Count;
            
            for (var i = 0; i < perksCount; i++)
            {
                var perk = Perks[i];

                if (perk.PerkCategory == PerkCategory.WeaponPolish)
                {
                    perkCodes.Add(perk.Code);
                }
            }

            return perkCodes.ToArray();
        }

        /// <summary>
        /// Only a living unit with a positive reveal range is registered as a revealer; every other
        /// case removes it.
        /// </summary>
        private void UpdateRevealObserver()
        {
            if (AliveState == AliveState.Alive && RevealRange > 0)
            {
                _revealObserver?.RegisterRevealEntity(this);
            }
            else
            {
                _revealObserver?.DeleteRevealEntity(this);
            }
        }

        /// <summary>
        /// Does nothing when the target stays the same or the unit waits to resurrect. It drops a
        /// carried relic unless the new target is that relic's collectable. It releases a stale
        /// collectable reservation, reserves a new collectable, and moves the unit between
        /// contracts.
        /// </summary>
        private void TryReserveAndParticipateOnTargetChanged(TargetInfo oldTargetInfo,
            TargetInfo newTargetInfo)
        {
            if (oldTargetInfo != null && newTargetInfo != null && oldTargetInfo.Target == newTargetInfo.Target)
                return;

            if (AliveState == AliveState.WaitingToResurrect)
                return;

            // A null new target leaves the carried relic in hand; only a different, non-null
            // target forces the drop.
            if (_carriedRelicWonder != null && newTargetInfo != null)
            {
                if (newTargetInfo.TargetType != TargetType.Collectable || 
                    !Equals(_carriedRelicWonder, ((ICollectableWonderTarget) newTargetInfo.Target).CollectableWonder))
                {
                   DropCarriedRelic();
                }
            }

            if (_reservedCollectableWonderTarget != null && newTargetInfo != _reservedCollectableWonderTarget)
            {
                TryCancelCollectableReserve((ICollectableWonderTarget) _reservedCollectableWonderTarget.Target);
                _contract?.TryRemoveParticipant(this);
            }
            
            if(newTargetInfo?.TargetType == TargetType.Collectable)
            {
                TryReserveCollectable(newTargetInfo);
            }

            // When the old and new targets share a contract, nothing changes. When they differ,
            // the unit leaves the old contract before registering with the new one.
            var newContract = newTargetInfo == null ? null : GetContract(newTargetInfo);

            if (_contract == null)
            {
                newContract?.TryRegisterParticipant(this);
            }
            else if (newContract != _contract)
            {
                _contract.TryRemoveParticipant(this);
                newContract?.TryRegisterParticipant(this);
            }
        }

        /// <summary>
        /// Reserves the wonder and, for a relic, the nearest empty relic slot as well. This happens
        /// only when no collectable is already reserved.
        /// </summary>
        private void TryReserveCollectable(TargetInfo collectableTargetInfo)
        {
            var collectableWonderTarget = (ICollectableWonderTarget) collectableTargetInfo.Target;
            
            if (_reservedCollectableWonderTarget == null)
            {
                collectableWonderTarget.CollectableWonder.Reserve(this);
                _reservedCollectableWonderTarget = collectableTargetInfo;

                if (collectableWonderTarget.CollectableWonder.Type == WonderType.Relic)
                {
                    ReserveRelicSlot();
                }
            }
        }

        /// <summary>
        /// While a relic is carried, its slot reservation is kept so the delivery can still finish.
        /// </summary>
        private void TryCancelCollectableReserve(ICollectableWonderTarget collectableWonderTarget)
        {
            collectableWonderTarget.CollectableWonder.CancelReserve();
            _reservedCollectableWonderTarget = null;

            if (_carriedRelicWonder == null && _reservedRelicSlot != null)
            {
                CancelRelicSlotReserve();
            }
        }

        /// <summary>
        /// Heal and follow targets are allied units, so the unit joins their current contract.
        /// Attack and collectable targets supply their own contract, and other target types have
        /// none.
        /// </summary>
        private static IContract GetContract(TargetInfo targetInfo)
        {
            return targetInfo.TargetType switch
            {
                TargetType.Heal => ((IBorealUnit) targetInfo.Target).Contract,
                TargetType.Follow => ((IBorealUnit) targetInfo.Target).Contract,
                TargetType.Attack => ((IContractTarget) targetInfo.Target).GetContract(),
                TargetType.Collectable => ((ICollectableWonderTarget) targetInfo.Target).GetContract(),
                _ => null
            };
        }


        /// <summary>
        /// Uses the slot nearest to the unit's location at reservation time. It subscribes to the
        /// slot's install event so the reservation can be released if the slot gets filled.
        /// </summary>
        private void ReserveRelicSlot()
        {
            var relicSlot = _relicSlotObserver.GetNearestEmptyRelicSlot(Location);
            relicSlot.Reserve();
            _reservedRelicSlot = relicSlot;
            relicSlot.OnRelicInstalled += OnRelicInstalledInReservedSlot;
        }

        /// <summary>
        /// Requires a reserved slot. The reservation is cancelled and the install handler detached
        /// before the reference is cleared.
        /// </summary>
        private void CancelRelicSlotReserve()
        {
            _reservedRelicSlot.CancelReserve();
            _reservedRelicSlot.OnRelicInstalled -= OnRelicInstalledInReservedSlot;
            _reservedRelicSlot = null;
        }

        /// <summary>
        /// Once a relic is installed in the reserved slot, the slot is forgotten and a scan is
        /// forced so the unit picks a new target.
        /// </summary>
        private void OnRelicInstalledInReservedSlot(object sender, EventArgs eventArgs)
        {
            _reservedRelicSlot.OnRelicInstalled -= OnRelicInstalledInReservedSlot;
            _reservedRelicSlot = null;
            _targetScanBlock.ForceTargetScan();
        }

        private void DisposeStateBlock()
        {
            _stateBlock.OnStateChanged -= StateBlockOnStateChanged;
            _stateBlock.Dispose();
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs e)
        {
            Restore();
        }

        /// <summary>
        /// A new perk replaces the old one or is added when there was none. A weapon without a perk
        /// removes the old one. In every case, WeaponPolish perks are cleared afterwards.
        /// </summary>
        private void UpdateWeaponPerk(Perk newWeaponPerk)
        {
            if (newWeaponPerk != null)
            {
                if (_currentWeaponPerk != null)
                {
                    ReplacePerk(_currentWeaponPerk, newWeaponPerk);
                }
                else
                {
                    AddPerk(newWeaponPerk);
                }

                _currentWeaponPerk = newWeaponPerk;
            }
            else if (_currentWeaponPerk != null)
            {
                RemovePerk(_currentWeaponPerk);
                _currentWeaponPerk = null;
            }

            RemoveObsoletePolishWeaponPerks();
        }
        
        /// <summary>
        /// The perks are gathered into a pooled list before removal, so Perks is not modified while
        /// it is being indexed.
        /// </summary>
        private void RemoveObsoletePolishWeaponPerks()
        {
            using var disposable = ListPool<Perk>.Get(out var polishRemovingPerks);
            var perksCount = Perks.Count;

            for (var i = 0; i < perksCount; i++)
            {
                var perk = Perks[i];

                if (perk.PerkCategory != PerkCategory.WeaponPolish)
                    continue;
                
                polishRemovingPerks.Add(perk);
            }

            if (polishRemovingPerks.Count > 0)
            {
                RemovePerks(polishRemovingPerks);
            }
        }
        
        /// <summary>
        /// The perk is added, replaced or removed depending on whether the old and new levels have
        /// one, and the field always ends up holding the new level's perk or null.
        /// </summary>
        private void UpdatePerkOnLevelUp(string currentLevelPerkCode)
        {
            var perk = !string.IsNullOrEmpty(currentLevelPerkCode)
                ? _perkService.GetPerk(currentLevelPerkCode)
                : null;
            
            if (_currentLevelPerk == null)
            {
                if (perk != null)
                {
                    AddPerk(perk);
                }
            }
            else
            {
                if (perk != null)
                {
                    ReplacePerk(_currentLevelPerk, perk);
                }
                else
                {
                    RemovePerk(_currentLevelPerk);
                }
            }

            _currentLevelPerk = perk;
        }

        /// <summary>
        /// Static because its result is passed to the base constructor. It combines saved
        /// persistent perks, the level perk when experience is positive, and the weapon perk, in
        /// that order.
        /// </summary>
        private static List<Perk> GetInitialPerks(IBorealUnitData unitData, IPerkService perkService,
            IGameDataManager gameDataManager)
        {
            var perks = new List<Perk>();
            
            var initialPersistentPerkCodes = unitData.PersistentPerkCodes;

            if (!initialPersistentPerkCodes.IsNullOrEmpty())
            {
                for (int i = 0, c = initialPersistentPerkCodes.Length; i < c; i++)
                {
                    perks.Add(perkService.GetPerk(initialPersistentPerkCodes[i]));
                }
            }
            
            if (unitData.Experience > 0)
            {
                BorealHelper.GetLevel(unitData.Experience, gameDataManager, out var levelPerkCode);

                if (!string.IsNullOrEmpty(levelPerkCode))
                {
                    perks.Add(perkService.GetPerk(levelPerkCode));
                }
            }

            if (BorealHelper.TryGetWeapon(unitData, gameDataManager, out var weapon) && !string.IsNullOrEmpty(weapon.PerkCode))
            {
                perks.Add(perkService.GetPerk(weapon.PerkCode));
            }

            return perks;
        }

        /// <summary>
        /// Undoes the constructor's registrations: the reveal observer entry, the state block and
        /// its event, the invisibility block, the wave subscription and the element provider.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _revealObserver.DeleteRevealEntity(this);
            DisposeStateBlock();
            _invisibleBlock.Dispose();
            _missionMessenger.OnWaveDefeated -= OnWaveDefeated;
            _elementProviderBlock.Dispose();
        }
    }
}
