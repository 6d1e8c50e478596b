/*
 * Keeps a unit's current target and decides when to look for a new one. Each active OnUpdate
 * refreshes the distance to the target and drops a target that vanished or left range. On a timer
 * it asks the subclass's GetTarget for the best candidate. Damaged can override this by locking
 * onto a melee attacker until that attacker disappears or leaves attack range. SetTarget and
 * ClearTarget are the only paths that change the target, and both recompute the aggression flag,
 * whose changes raise OnAggressionModeChanged. Subclasses plug in through GetTarget, GetScanRange
 * and the protected hooks.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;

    using UnityEngine;

    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Helpers;

    public abstract class BaseScanBlock<T, TSource> : ITargetScanBlock<T>
        where T : class, ITarget
        where TSource : IDamageSource
    {
        /// <summary>
        /// Seconds of scaled game time between regular scans.
        /// </summary>
        private readonly float _scanFrequency;
        protected readonly ITargetObserver TargetObserver;
        protected readonly IPositionBlock PositionBlock;
        protected readonly TSource Entity;

        /// <summary>
        /// Set only by Damaged. While true, the scan timer is ignored and the target is held until
        /// it disappears or leaves attack range; ClearTarget resets it.
        /// </summary>
        private bool _inMeleeAggression;
        private bool _inAggressionMode;
        private bool _isActive;

        private float _timeToNextScan;
        private T _target;

        public T Target => this._target;

        public float DistanceToTarget { get; private set; }

        public abstract TargetType TargetType { get; }

        public virtual ISquad TargetSquad
        {
            // Subclasses that can report a squad override this; the base getter always throws
            // NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        protected abstract T GetTarget(TSource entity, out float distance);
        protected abstract float GetScanRange();

        public bool InAggressionMode
        {
            get { return _inAggressionMode; }
            set
            {
                // The event is raised only on an actual change, so repeated UpdateAggressionMode
                // calls with the same result stay silent.
                if (_inAggressionMode == value) 
                    return;
                _inAggressionMode = value;
                OnAggressionModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event TargetFoundEventHandler OnTargetFound;
        public event EventHandler OnAggressionModeChanged;

        protected BaseScanBlock(TSource entity, bool isActive, AttributeBlock attributeBlock, IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec)
        {
            this.Entity = entity;
            this.PositionBlock = positionBlock;
            this.TargetObserver = targetObserver;
            this._scanFrequency = searchRateSec;
            this._isActive = isActive;
            // Starts the countdown at a random point in [0, searchRateSec), so blocks created
            // together do not all scan on the same frame. For example, a rate of 2 and NextDouble
            // 0.25 give a first scan after 0.5 seconds of scaled time.
            this._timeToNextScan = _scanFrequency * ((float) RandomHelper.TrueRnd.NextDouble());
        }

        public void Activate()
        {
            _isActive = true;
            // Zeroing the timer makes the next active OnUpdate scan at once instead of waiting out
            // the remaining period.
            SpeedUpScan();
        }

        public void Deactivate()
        {
            _isActive = false;
            ClearTarget();
        }

        public void SpeedUpScan() => _timeToNextScan = 0.0f;

        public bool HasTargetInAttackRange()
        {
            // DistanceToTarget is refreshed at the start of each active OnUpdate and when a target
            // is set, so this reflects the last update rather than the live position.
            return this._target != null && this.DistanceToTarget <= this.Entity.AttackRange;
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            if (!_isActive)
                return;
            Updating();
            if (_target != null)
            {
                // Distance is measured to the target's AimPosition, the same point Damaged uses
                // for attackers.
                var num = Vector2.Distance(PositionBlock.Position, _target.AimPosition);
                DistanceToTarget = num;
            }

            if (_inMeleeAggression)
            {
                // In melee aggression the scan range is not checked; only existence and attack
                // range keep the lock. A rescan then runs immediately, without waiting for the
                // timer.
                if (!TargetObserver.TargetExists(_target) || !HasTargetInAttackRange())
                {
                    ClearTarget();
                    ScanOnUpdate();
                }
            }
            else
            {
                // A target that disappeared or moved beyond GetScanRange is dropped and the timer
                // is zeroed. Because the timer is then 0, the scan below runs in this same update.
                if (_target != null && (!TargetObserver.TargetExists(_target) ||
                                       DistanceToTarget > GetScanRange()))
                {
                    ClearTarget();
                    SpeedUpScan();
                }
                
                if (_timeToNextScan > 0.0f)
                {
                    // The countdown uses scaled time: gameSpeed 2 and deltaTime 0.1 remove 0.2.
                    // Returning here means the scan happens on the first update after the timer
                    // reaches zero or below.
                    _timeToNextScan -= deltaTime * gameSpeed;
                    return;
                }
                ScanOnUpdate();
            }
        }

        public virtual void Damaged(IDamageSource damageSource)
        {
            // Only a melee attacker that is itself an IAttackTarget can take over the target, and
            // only while the block is active and not already locked on.
            if (!_isActive || _inMeleeAggression || !(damageSource is IAttackTarget attackTarget))
                return;
            if (Target is IAttackTarget currentTarget)
            {
                // Hits from the squad already being targeted do not switch the target.
                if (currentTarget.Squad.Id == attackTarget.Squad.Id) 
                    return;
            
                // A melee current target already within attack range is kept, so a second melee
                // attacker does not pull the unit away.
                if (DistanceToTarget <= Entity.AttackRange && currentTarget is IDamageSource currentTargetSource &&
                    currentTargetSource.DamageType == GameData.Enums.DamageType.Melee)
                {
                    return;
                }
            }
            if (damageSource.DamageType != GameData.Enums.DamageType.Melee)
                return;

            var distanceToAttacker = Vector2.Distance(PositionBlock.Position, attackTarget.AimPosition);
            if (distanceToAttacker > Entity.AttackRange)
                return;

            // ClearTarget resets the melee flag, so the flag must be set after it and before
            // SetTarget recomputes aggression mode.
            ClearTarget();
            _inMeleeAggression = true;
            SetTarget((T) attackTarget, distanceToAttacker);
        }
        
        private void ScanOnUpdate()
        {
            float distance;
            T target = this.GetTarget(this.Entity, out distance);
            // A null result drops the current target. A result with the same Id as the current
            // target keeps it without raising events or updating the distance.
            if (target == null && _target != null)
                this.ClearTarget();
            else if (target != null && (_target == null || _target.Id != target.Id))
            {
                if (_target != null)
                    this.ClearTarget();
                SetTarget(target, distance);
            }
            // The full period restarts after every scan, whether or not the target changed.
            this._timeToNextScan = _scanFrequency;
            Scanned();
        }

        protected virtual void Scanned() {}

        private void SetTarget(T target, float distance)
        {
            // The fields are set before the hooks run, so OnNewTargetSet, UpdateAggressionMode and
            // OnTargetFound listeners all see the new target.
            _target = target;
            DistanceToTarget = distance;
            OnNewTargetSet(target, distance);
            UpdateAggressionMode();
            OnTargetFound?.Invoke();
        }

        protected void ClearTarget()
        {
            _target = null;
            _inMeleeAggression = false;
            UpdateAggressionMode();
            TargetCleared();
        }

        private void UpdateAggressionMode()
        {
            // Aggression holds while locked on a melee attacker, or when this is an attack-type
            // scanner whose target is taunting.
            Lazy<bool> isAttackTargetTaunting = new Lazy<bool>(() => _target is IAttackTarget attackTarget && TargetType == TargetType.Attack ? attackTarget.IsTaunt : false);
            InAggressionMode = _inMeleeAggression || isAttackTargetTaunting.Value;
        }
        
        protected virtual void TargetCleared() {}

        protected virtual void Updating() {}

        protected virtual void OnNewTargetSet(T target, float distance) {}

        public virtual void Dispose()
        {
            // Deactivating also clears the target, so disposal raises the aggression-mode event if
            // the block was aggressive.
            Deactivate();
        }
    }
}
