/*
 * Models a mission entity whose health, shield, defence and status flags live in an AttributeBlock
 * and are mirrored here in private fields. The AttributeXValueChanged methods keep those fields in
 * step with the block. Damage, Heal, Kill and FullHeal never write health or shield fields
 * directly. They change current values through the block, and AttributeIntegerCurrentValueChanged
 * then moves the entity between Alive, WaitingToResurrect and Dead, raises events and may dispose
 * it. Heal and resurrect ticks from the mission messenger drive auto-heal and the resurrection
 * countdown until Disposed unregisters them.
 */
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Subclasses react through the empty virtual hooks (Restored, Damaged, Healed, Destroyed,
    /// ShieldAdded, ShieldRemoved) rather than by overriding the state machine.
    /// </summary>
    public abstract class BaseEntityWithAttributes : BaseDomainEntity,
        IAliveEntity,
        IEntityWithAttributes,
        IEntityToAttribute,
        IHealSource,
        IConsumer<HealTickEventArgs, MissionEvent>,
        IConsumer<ResurrectTickEventArgs, MissionEvent>
    {
        private readonly MissionStatisticService _missionStatisticService;
        private readonly IDamageForwardService _damageForwardService;
        private readonly IGameDataManager _gameDataManager;
        private readonly ChainHitService _chainHitService;
        private readonly IMissionMessenger _missionMessenger;
        private readonly IDeathObserver _deathObserver;

        /// <summary>
        /// When false, a rise of health from zero throws unless the entity is waiting to resurrect,
        /// and a death disposes the entity; Kill(true) clears it.
        /// </summary>
        private bool _canRestore;
        /// <summary>
        /// Set just before a health or shield change so the Damaged callback in
        /// AttributeIntegerCurrentValueChanged receives the sender of that change; cleared after
        /// every health change.
        /// </summary>
        private IDamageSource _lastDamageSender;
        /// <summary>
        /// Unlike the other last senders this is never cleared, so the latest qualifying attacker
        /// receives the souls on death; it is only recorded while _souls is above zero.
        /// </summary>
        private IBorealUnit _lastBorealDamageSender;
        private IHealSource _lastHealSender;
        private int _incomingDamageLimitInHealthPercent;
        /// <summary>
        /// Absolute cap on one hit, derived from _health and the percent above; 0 means no cap.
        /// </summary>
        private int _maxIncomingDamageLimit;
        private bool _haveDamageImmune;
        /// <summary>
        /// Floor used only by ReduceHealth; Kill and shield damage ignore it.
        /// </summary>
        private int? _minHealth;
        private int _spikes;
        private bool _isTaunt;
        private bool _isStunned;
        /// <summary>
        /// Seconds between auto-heal ticks, also used as the multiplier that turns per-second
        /// _autoHeal into a tick amount.
        /// </summary>
        private readonly float _resurrectLifeRegenCooldownSec;
        private float _nextLifeRegenTickSec;
        private int _defence;
        private int _aoeDefence;
        private int _shield;
        private int _currentShield;
        private int _health;
        private int _currentHealth;
        private int _autoHeal;
        private int _souls;
        private bool _isResurrectable;
        private readonly float _resurrectionCooldownSec;
        private int _resurrectionChance;
        /// <summary>
        /// Countdown for a pending resurrection, reset to _resurrectionCooldownSec after each one.
        /// </summary>
        private float _secondsTillResurrection;
        private IAliveEntityEventsMediator _entityEventsMediator;
        private bool _isInstantKillImmune;
        /// <summary>
        /// Marks that disposal came from a real death, so Disposed does not report a forced
        /// destroy.
        /// </summary>
        private bool _isNaturalDeath;
        private int _timeToRestore;

        protected AttributeBlock AttributeBlock { get; }
        public event EventHandler OnDestroyed;
        public event EventHandler OnRestored;
        public event EventHandler OnCurrentHealthChanged;
        public event ShieldRemovedEventHandler OnShieldRemoved;
        public AliveState AliveState { get; private set; }
        public bool CanBeRestored => _canRestore;
        /// <summary>
        /// True while health is zero but the entity may still come back, either by restore or by a
        /// pending resurrection.
        /// </summary>
        public bool NeedRestore => _canRestore && (AliveState == AliveState.Dead || AliveState == AliveState.WaitingToResurrect);
        public IDamageSource LastDamageSender => _lastDamageSender;
        public int Health => _health;
        public int CurrentHealth => _currentHealth;
        public int Shield => _shield;
        public int CurrentShield => _currentShield;
        public int Defence => _defence;
        public int AoeDefence => _aoeDefence;
        public bool HasShield => _currentShield > 0;
        public bool IsOnPlayerSide { get; private set; }
        public bool IsMissionObjective { get; private set; }
        public bool IsTaunt => _isTaunt;
        public bool IsStunned => _isStunned;
        public int Souls => _souls;
        public int TimeToRestore => _timeToRestore;

        protected BaseEntityWithAttributes(
            BaseEntityWithPerksBlockMediator blockMediator,
            EntityType entityType,
            bool canRestore,
            bool isResurrectable,
            bool isOnPlayerSide,
            bool isMissionObjective,
            List<EntityAttributeModel> initialAttributeModels,
            List<AttributeUpgradeModel> initialUpgrades,
            IGameDataManager gameDataManager,
            MissionStatisticService missionStatisticService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IMissionMessenger missionMessenger,
            IDeathObserver deathObserver,
            Element? element = null) : base(entityType)
        {
            _missionStatisticService = missionStatisticService;
            _damageForwardService = damageForwardService;
            _gameDataManager = gameDataManager;
            _chainHitService = chainHitService;
            _missionMessenger = missionMessenger;
            _deathObserver = deathObserver;
            IsOnPlayerSide = isOnPlayerSide;
            IsMissionObjective = isMissionObjective;
            _canRestore = canRestore;
            _resurrectLifeRegenCooldownSec = gameDataManager.Settings.ResurrectLifeRegenCooldownSec;
            _isResurrectable = isResurrectable;
            _resurrectionCooldownSec = gameDataManager.Settings.SecondsTillResurrection;
            _secondsTillResurrection = _resurrectionCooldownSec;

            // The mediator gets the entity before the block is built and the block right after, so
            // the block can be created with the mediator already pointing at this entity.
            blockMediator.Entity = this;
            AttributeBlock = new AttributeBlock(initialAttributeModels, initialUpgrades, element, gameDataManager);
            blockMediator.AttributeBlock = AttributeBlock;

            _haveDamageImmune = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.DamageImmune);
            _spikes = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Spikes);
            _isTaunt = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Taunt);
            _isStunned = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.Stunned);
            _defence = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Defence);
            _aoeDefence = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AoeDefence);
            _shield = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Shield);
            _currentShield = AttributeBlock.GetAttributeCurrentValue<int>(AttributeEnum.Shield);
            _health = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Health);
            _currentHealth = AttributeBlock.GetAttributeCurrentValue<int>(AttributeEnum.Health);
            _autoHeal = AttributeBlock.GetAttributeValue<int>(AttributeEnum.AutoHeal);
            _resurrectionChance = AttributeBlock.GetAttributeValue<int>(AttributeEnum.ResurrectionChance);
            _souls = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Souls);
            _isInstantKillImmune = AttributeBlock.GetAttributeValue<bool>(AttributeEnum.InstantKillImmune);
            _timeToRestore = AttributeBlock.GetAttributeValue<int>(AttributeEnum.TimeToRestore);
            _incomingDamageLimitInHealthPercent = AttributeBlock.GetAttributeValue<int>(AttributeEnum.IncomingDamageLimitInHealthPercent);
            // Must follow the _health assignment because the cap is a percent of max health.
            RecalculateMaxIncomingDamageLimit(_incomingDamageLimitInHealthPercent);

            // Paired with the Remove calls in Disposed; without them the messenger would keep
            // ticking a disposed entity.
            _missionMessenger.Register<HealTickEventArgs>(MissionEvent.HealTick, this);
            _missionMessenger.Register<ResurrectTickEventArgs>(MissionEvent.ResurrectTick, this);
        }

        /// <summary>
        /// Recaches only shield and defence after a mediator swap, and refills the current shield
        /// to its full value, dropping any shield damage taken so far.
        /// </summary>
        protected void SetInnerMediatorAndRecalculate(BaseEntityWithPerksBlockMediator mediator)
        {
            AttributeBlock.BlockMediator = mediator;
            _shield = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Shield);
            _currentShield = _shield;
            _defence = AttributeBlock.GetAttributeValue<int>(AttributeEnum.Defence);
        }

        /// <summary>
        /// The hook runs only on a real change, so repeated calls with the same side are free.
        /// </summary>
        public void ChangeIsOnPlayerSide(bool isOnPlayerSide)
        {
            if (IsOnPlayerSide != isOnPlayerSide)
            {
                IsOnPlayerSide = isOnPlayerSide;
                OnIsOnPlayerSideChanged();
            }
        }

        protected virtual void OnIsOnPlayerSideChanged()
        {
        }

        protected void ConvertToMissionObjective()
        {
            if (!IsMissionObjective)
            {
                IsMissionObjective = true;
                OnConvertToMissionObjective();
            }
        }

        protected virtual void OnConvertToMissionObjective()
        {
        }

        /// <summary>
        /// Keeps cached max values in step with the block; codes not listed are ignored. A Health
        /// change recomputes the hit cap but does not touch _currentHealth.
        /// </summary>
        public virtual void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            switch (attributeCode)
            {
                case AttributeEnum.Health:
                    _health = newValue;
                    RecalculateMaxIncomingDamageLimit(_incomingDamageLimitInHealthPercent);
                    break;
                case AttributeEnum.AutoHeal:
                    _autoHeal = newValue;
                    break;
                case AttributeEnum.Shield:
                    _shield = newValue;
                    break;
                case AttributeEnum.IncomingDamageLimitInHealthPercent:
                    _incomingDamageLimitInHealthPercent = newValue;
                    RecalculateMaxIncomingDamageLimit(newValue);
                    break;
                case AttributeEnum.Spikes:
                    _spikes = newValue;
                    break;
                case AttributeEnum.Defence:
                    _defence = newValue;
                    break;
                case AttributeEnum.AoeDefence:
                    _aoeDefence = newValue;
                    break;
                case AttributeEnum.ResurrectionChance:
                    _resurrectionChance = newValue;
                    break;
                case AttributeEnum.Souls:
                    _souls = newValue;
                    break;
                case AttributeEnum.TimeToRestore:
                    _timeToRestore = newValue;
                    break;
            }
        }

        /// <summary>
        /// These accessors pass straight to AttributeBlock; changes made through them reach the
        /// cached fields only via the change callbacks.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attributeEnum) =>
            AttributeBlock.GetAttributeBasicValue<T>(attributeEnum);

        public T GetAttributeValue<T>(AttributeEnum attributeEnum) =>
            AttributeBlock.GetAttributeValue<T>(attributeEnum);

        public T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum) =>
            AttributeBlock.GetAttributeCurrentValue<T>(attributeEnum);

        public bool IsValueDefault(AttributeEnum attributeCode) =>
            AttributeBlock.IsValueDefault(attributeCode);

        public T AddToAttributeBasicValue<T>(AttributeEnum attributeEnum, T value) =>
            AttributeBlock.AddToAttributeBasicValue<T>(attributeEnum, value);

        public T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value) =>
            AttributeBlock.AddToAttributeValue<T>(attributeEnum, value);

        public T AddToAttributeCurrentValue<T>(AttributeEnum attributeEnum, T value) =>
            AttributeBlock.AddToAttributeCurrentValue<T>(attributeEnum, value);

        /// <summary>
        /// Lets subclasses keep the entity alive at a given health; see ReduceHealth for how the
        /// floor clips damage.
        /// </summary>
        protected void SetMinHealth(int minHealth)
        {
            _minHealth = minHealth;
        }

        protected void ClearMinHealth()
        {
            _minHealth = null;
        }

        protected virtual void ShieldAdded()
        {
        }

        protected virtual void ShieldRemoved()
        {
        }

        public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            base.SetEventsMediator(mediator);
            // Explicit cast, so a mediator that is not an IAliveEntityEventsMediator throws
            // InvalidCastException here.
            _entityEventsMediator = (IAliveEntityEventsMediator)mediator;
        }

        /// <summary>
        /// Applies one hit through an ordered pipeline: filters, poison conversion, chain,
        /// immunity, instant kill, distance and element scaling, defence, cap, minimum of 1,
        /// forwarding, then shield before health. Example: 100 damage, 10% per tile at distance 3
        /// gives 130; an element multiplier of 150 gives 195; defence 40 with 25% penetration gives
        /// 30, plus AoE defence 10 and minus ignore 5 gives 35, so 160; a 20% cap on 500 health
        /// clips it to 100; forwarding 30 leaves 70 applied.
        /// </summary>
        public virtual void Damage(IDamageInfo damageInfo)
        {
            if (damageInfo.Damage <= 0)
            {
                return;
            }

            // Only attack targets can be damaged; the target is also needed for the element lookup
            // and the events.
            if (!(this is IAttackTarget attackTarget))
            {
                return;
            }

            // A dead entity or one waiting to resurrect takes no damage, so it cannot be killed
            // twice.
            if (AliveState == AliveState.Dead || AliveState == AliveState.WaitingToResurrect)
            {
                return;
            }

            // Damage over time becomes a poison buff and nothing else happens now; an entity
            // without buffs takes it as one plain hit instead.
            if (damageInfo.TickCount > 0)
            {
                if (this is IEntityWithBuffs entityWithBuffs)
                {
                    entityWithBuffs.AddBuff(new PoisonBuffData(damageInfo, _gameDataManager));
                    return;
                }
            }

            // Chaining runs before the immunity check, so an immune entity still passes the hit on
            // to its neighbours.
            if (damageInfo.ChainCount > 0)
            {
                if (this is IEntityWithLocation entityWithLocation)
                {
                    _chainHitService.TryActivateChainHit(this, entityWithLocation.Position, damageInfo);
                }
            }

            if (_haveDamageImmune)
            {
                return;
            }

            if (!_isInstantKillImmune)
            {
                // A roll from 0 to 99 is compared with the chance; a successful roll kills without
                // blocking restore and skips every later step.
                float instKillChance = damageInfo.InstantKillChance;
                if (instKillChance > 0 && RandomHelper.TrueRnd.Next(100) <= instKillChance)
                {
                    Kill();
                    _missionMessenger.Invoke(new EntityInstantlyKilledEventArgs(attackTarget));
                    return;
                }
            }

            int damage = damageInfo.Damage;

            if (damageInfo.DamageBonusPerTile > 0)
            {
                // Adds DamageBonusPerTile percent per tile of distance, so distance 3 at 10 per
                // tile yields a factor of 1.3.
                var percentageDamageMult = damageInfo.DamageDistance * damageInfo.DamageBonusPerTile / 100F + 1;
                damage = MathHelper.MultIntWithoutOverflow(damage, percentageDamageMult);
            }

            float elementMultiplier = _gameDataManager.ElementPowers.GetDamageMultiplier(damageInfo.Element.Code, damageInfo.Element.Level, attackTarget.Element.Code);
            // The element table gives a percentage, so 150 becomes a factor of 1.5.
            damage = MathHelper.MultIntWithoutOverflow(damage, elementMultiplier / 100F);

            // Integer math truncates, so defence 33 with 50 penetration gives 16.
            int defence = _defence * (100 - damageInfo.DefencePenetration) / 100;
            if (_aoeDefence > 0 && damageInfo.IsAoe)
            {
                defence += _aoeDefence;
            }
            defence -= damageInfo.DefenceIgnore;
            // Defence reduced below zero by DefenceIgnore adds no extra damage.
            if (defence > 0)
            {
                damage -= defence;
            }

            if (_maxIncomingDamageLimit > 0 && damage > _maxIncomingDamageLimit)
            {
                damage = _maxIncomingDamageLimit;
            }

            // After all reductions every hit still deals at least 1.
            if (damage < 1)
            {
                damage = 1;
            }

            // If the forward service takes all of the damage, nothing reaches this entity;
            // otherwise only the remainder is applied.
            if (_damageForwardService.TryToRedirectDamage(this, damageInfo, damage, out int forwardedDamage))
            {
                if (forwardedDamage >= damage)
                {
                    return;
                }

                damage -= forwardedDamage;
            }

            // Must be set before the attribute change so the Damaged callback sees who dealt it.
            _lastDamageSender = damageInfo.DamageSource;
            if (_souls > 0 && _lastDamageSender is IBorealUnit borealDamageSender)
            {
                _lastBorealDamageSender = borealDamageSender;
            }

            if (_spikes > 0 && _lastDamageSender != null)
            {
                // Spikes are based on the raw incoming damage, not the reduced amount, and are
                // sent back to the sender. For example, _spikes 25 passes 0.25 to ReduceDamage.
                var spikesDamage = new SpikesDamageInfo(damageInfo.Damage);
                float spikesPercent = _spikes / 100F;
                spikesDamage.ReduceDamage(spikesPercent);
                _lastDamageSender.Damage(spikesDamage);
            }

            if (_currentShield > 0)
            {
                // The shield absorbs first; only the overflow reaches ReduceHealth, so a hit fully
                // absorbed by the shield never triggers health drain.
                if (_currentShield >= damage)
                {
                    AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Shield, -damage);
                }
                else
                {
                    var healthDamage = damage - _currentShield;
                    AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Shield, -_currentShield);
                    ReduceHealth(damageInfo, healthDamage);
                }

                // Statistics are only recorded for hits on entities not on the player side.
                if (!IsOnPlayerSide)
                    _missionStatisticService?.TryApplyAoEDamage(damageInfo);

                // Reports the whole damage after reductions, even when part of it went to the
                // shield.
                _missionMessenger.EntityDamaged(null, new EntityDamagedEventArgs(attackTarget, damageInfo.Element, damage));
            }
            else
            {
                ReduceHealth(damageInfo, damage);

                if (!IsOnPlayerSide)
                    _missionStatisticService?.TryApplyAoEDamage(damageInfo);

                _missionMessenger.EntityDamaged(null, new EntityDamagedEventArgs(attackTarget, damageInfo.Element, damage));
            }
        }

        /// <summary>
        /// Clips damage so health stays at the floor. For example, with current 50, floor 10 and
        /// damage 70, damage becomes 40. With current health already at or under the floor, damage
        /// drops to 0 or below and nothing is applied.
        /// </summary>
        private void ReduceHealth(IDamageInfo damageInfo, int damage)
        {
            if (_minHealth.HasValue)
            {
                if (_currentHealth - damage < _minHealth)
                {
                    damage = _currentHealth - _minHealth.Value;
                }
            }

            if (damage > 0)
            {
                AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Health, -damage);

                if (damageInfo != null)
                {
                    // Drain heals the attacker only when health was actually lost and the source
                    // is an alive entity.
                    if (damageInfo.HealthDrain > 0 && damageInfo.DamageSource is IAliveEntity attacker)
                    {
                        attacker.Vampire(new VampireHealInfo(this, damageInfo.HealthDrain));
                    }
                }
            }
        }

        public void FullHeal()
        {
            // Raising health from zero this way goes through the restore or resurrect branch of
            // AttributeIntegerCurrentValueChanged.
            AttributeBlock.ResetAttributeCurrentValueToValue<int>(AttributeEnum.Health);
        }

        public virtual void Vampire(VampireHealInfo vampireHealInfo)
        {
            Heal(vampireHealInfo);
        }

        public void Heal(IHealInfo healInfo)
        {
            int heal = healInfo.Heal;

            if (heal < 1)
            {
                return;
            }

            // Only Dead blocks healing; an entity waiting to resurrect can be healed from zero,
            // which resurrects it through the change callback.
            if (AliveState == AliveState.Dead)
            {
                return;
            }

            // Heal chaining runs before the full-health check, so a healthy entity still spreads
            // the heal.
            if (healInfo.ChainCount > 0)
            {
                if (this is IEntityWithLocation entityWithLocation)
                {
                    _chainHitService.TryActivateHealChainHit(this, entityWithLocation.Position, healInfo);
                }
            }

            if (CurrentHealth == Health)
            {
                return;
            }

            // Recorded before the change so the Healed callback receives this source.
            _lastHealSender = healInfo.HealSource;

            AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Health, heal);

            _entityEventsMediator.OnHealed();
        }

        public virtual void Restore()
        {
            if (!_canRestore)
            {
                return;
            }

            FullHeal();
        }

        /// <summary>
        /// Drops health by its full current value, bypassing the shield, immunity and the
        /// min-health floor. With blockRestore it clears both restore and resurrection first, so
        /// the death becomes final and disposes the entity.
        /// </summary>
        public void Kill(bool blockRestore = false)
        {
            if (blockRestore)
            {
                _canRestore = false;
                _isResurrectable = false;
            }

            AttributeBlock.ChangeAttributeCurrentValue(AttributeEnum.Health, -_currentHealth);
        }

        protected virtual void Restored()
        {
        }

        protected virtual void Damaged(IDamageSource damageSource)
        {
        }

        protected virtual void Healed(IHealSource healSource)
        {
        }

        protected virtual void Destroyed()
        {
        }

        /// <summary>
        /// Drives the alive-state machine from current health and shield changes. A rise from zero
        /// or less restores the entity, or throws if restore is off and no resurrection is pending.
        /// A fall to zero or less resolves resurrection or death. Any other fall that does not end
        /// at max health calls Damaged.
        /// </summary>
        public virtual void AttributeIntegerCurrentValueChanged(AttributeEnum attributeCode, int newValue, int oldCurrentValue)
        {
            switch (attributeCode)
            {
                case AttributeEnum.Health:
                    _currentHealth = newValue;
                    if (newValue > oldCurrentValue)
                    {
                        if (oldCurrentValue <= 0)
                        {
                            if (AliveState != AliveState.WaitingToResurrect && !_canRestore)
                            {
                                throw new ApplicationException("BaseEntityWithAttributes: CanRestore = false!");
                            }

                            AliveState prevState = AliveState;
                            AliveState = AliveState.Alive;
                            Restored();
                            OnRestored?.Invoke(this, EventArgs.Empty);
                            _entityEventsMediator?.OnRestored();

                            if (prevState == AliveState.WaitingToResurrect)
                            {
                                _entityEventsMediator?.OnResurrected();
                            }
                        }
                        else
                        {
                            Healed(_lastHealSender);
                        }
                    }
                    else
                    {
                        if (newValue <= 0)
                        {
                            // Next(100) gives 0 to 99, so a chance of 30 succeeds on 30 of the 100
                            // values.
                            if (_isResurrectable && _resurrectionChance > 0 && RandomHelper.TrueRnd.Next(100) < _resurrectionChance)
                            {
                                AliveState = AliveState.WaitingToResurrect;
                            }
                            else
                            {
                                // The death is recorded with the observer and the souls go to the
                                // last qualifying attacker, only when the death is final.
                                _deathObserver.Add(Id);
                                AliveState = AliveState.Dead;

                                if (_lastBorealDamageSender != null)
                                {
                                    _lastBorealDamageSender.CollectSouls(_souls);
                                }
                            }

                            Destroyed();
                            OnDestroyed?.Invoke(this, EventArgs.Empty);
                            _entityEventsMediator?.OnDestroyed();

                            // A non-restorable dead entity disposes itself; the flag stops
                            // Disposed from reporting a forced destroy.
                            if (!_canRestore && AliveState == AliveState.Dead)
                            {
                                _isNaturalDeath = true;
                                Dispose();
                            }
                        }
                        else if (newValue != Health)
                        {
                            Damaged(_lastDamageSender);
                        }
                    }
                    // Clearing here keeps a stale sender from being credited with a later change.
                    _lastDamageSender = null;
                    _lastHealSender = null;
                    OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case AttributeEnum.Shield:
                    _currentShield = newValue;
                    // Any shield loss counts as damage; reaching below 1 also fires the removal
                    // hook and event.
                    if (newValue < oldCurrentValue)
                    {
                        Damaged(_lastDamageSender);
                        if (newValue < 1)
                        {
                            ShieldRemoved();
                            OnShieldRemoved?.Invoke();
                        }
                    }
                    else if (newValue > oldCurrentValue)
                    {
                        // ShieldAdded fires only when the shield goes from empty to non-empty, not
                        // on top-ups.
                        if (oldCurrentValue < 1)
                        {
                            ShieldAdded();
                        }
                    }
                    break;
            }
        }

        public virtual void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
        }

        /// <summary>
        /// Keeps the cached flags that Damage checks, along with the taunt and stun flags, in step
        /// with the block.
        /// </summary>
        public virtual void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
            switch (attributeCode)
            {
                case AttributeEnum.DamageImmune:
                    _haveDamageImmune = newValue;
                    break;
                case AttributeEnum.Taunt:
                    _isTaunt = newValue;
                    break;
                case AttributeEnum.Stunned:
                    _isStunned = newValue;
                    break;
                case AttributeEnum.InstantKillImmune:
                    _isInstantKillImmune = newValue;
                    break;
            }
        }

        public void AttributeStringListValueChanged(AttributeEnum attributeCode, string[] newValue, string[] oldValue)
        {
        }

        public virtual void AttributeEnumValueChanged<T>(AttributeEnum attributeCode, T newValue, T oldValue) where T : struct, Enum
        {
        }

        public virtual void AttributeElementChanged(AttributeEnum attributeCode, Element newValue, Element oldValue)
        {
        }

        /// <summary>
        /// The timer starts at 0, so the first tick while hurt heals at once. Each heal is
        /// _autoHeal times the interval, so 5 per second with a 2-second interval heals 10 every 2
        /// seconds. The countdown only runs while the entity is alive and below max health.
        /// </summary>
        public void Consume(HealTickEventArgs eventArgs)
        {
            if (AliveState == AliveState.Alive)
            {
                if (_autoHeal > 0 && _currentHealth < _health)
                {
                    if (_nextLifeRegenTickSec <= 0)
                    {
                        int innerHeal = (int)(_autoHeal * _resurrectLifeRegenCooldownSec);
                        Heal(new AutoHealInfo(this, innerHeal));
                        _nextLifeRegenTickSec = _resurrectLifeRegenCooldownSec;
                    }
                    else
                    {
                        // Scaled by game speed so faster play shortens real time between heals.
                        _nextLifeRegenTickSec -= eventArgs.DeltaTime * eventArgs.GameSpeed;
                    }
                }
            }
        }

        /// <summary>
        /// When the countdown drops below zero, FullHeal raises health from zero and the change
        /// callback brings the entity back to Alive. The countdown is then reset for any later
        /// resurrection.
        /// </summary>
        public void Consume(ResurrectTickEventArgs eventArgs)
        {
            if (AliveState == AliveState.WaitingToResurrect)
            {
                if (_secondsTillResurrection < 0)
                {
                    FullHeal();
                    _secondsTillResurrection = _resurrectionCooldownSec;
                }
                else
                {
                    _secondsTillResurrection -= eventArgs.GameSpeed * eventArgs.DeltaTime;
                }
            }
        }

        private void RecalculateMaxIncomingDamageLimit(int incomingDamageLimitInHealthPercent)
        {
            // Ceil rounds up, so 500 health at 15 percent gives 75 and 333 at 10 gives 34; 0
            // percent disables the cap.
            _maxIncomingDamageLimit = incomingDamageLimitInHealthPercent == 0 ?
                0 : (int)Math.Ceiling(_health * (incomingDamageLimitInHealthPercent / 100F));
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Disposal without a natural death is reported as a forced destroy to the mediator and
            // the messenger.
            if (!_isNaturalDeath)
            {
                _entityEventsMediator?.OnForceDestroyed();
                _missionMessenger.Invoke(new ForceDestroyedEventArgs(this));
            }

            // Unregisters from both ticks, matching the registrations made in the constructor.
            _missionMessenger.Remove(MissionEvent.HealTick, this);
            _missionMessenger.Remove(MissionEvent.ResurrectTick, this);
        }
    }
}
