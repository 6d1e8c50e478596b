/*
 * Runs the timed scan loop shared by the non-melee-aggro states. Each Update refreshes the
 * distance to the current target and lets the subclass switch state at once through
 * TryChangeStateOnUpdate. If no switch happens, Update counts _timeTillNextScan down by deltaTime
 * times gameSpeed. Once the timer reaches zero or below, TryChangeStateOnScan runs, and the timer
 * resets only if that call did not switch state. Damaged can interrupt any of these states with a
 * melee-aggro state. Subclasses change the tracked target through UpdateTargetInfo, which also
 * notifies the unit.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseActiveNonMeleeAgroState : BaseActiveBorealTargetScanState, IBorealTargetScanState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly IBorealTargetScanBlock _scanBlock;
        private readonly IBorealUnit _borealUnit;
        private readonly float _searchRateSec;

        private TargetInfo _targetInfo;

        private float _timeTillNextScan;

        public TargetInfo Target => _targetInfo;

        public bool InAggressionMode { get; }

        public bool CanForceChangeState { get; }

        protected BaseActiveNonMeleeAgroState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo,
            bool forceScan, bool inAggressionMode, bool canForceChangeState)
            : base(factory, context)
        {
            _factory = factory;
            _targetInfo = targetInfo;
            _scanBlock = context.TargetScanBlock;
            _borealUnit = context.BorealUnit;
            _searchRateSec = context.SearchRateSec;

            InAggressionMode = inAggressionMode;
            CanForceChangeState = canForceChangeState;

            // A forced scan zeroes the timer so the first Update scans at once; otherwise the
            // state waits a full searchRateSec.
            if (forceScan)
            {
                SpeedUpScan();
            }
            else
            {
                ResetTimeTillNextScan();
            }
        }

        public void Update(float gameSpeed, float deltaTime)
        {
            TryUpdateTargetInfoDistance();

            // The update-time checks run on every frame before the timer is looked at, so a lost
            // target is handled without waiting for the next scan.
            if (TryChangeStateOnUpdate(out var newState))
            {
                _scanBlock.ChangeScanState(newState);
                return;
            }

            if (_timeTillNextScan > 0)
            {
                // Example: with searchRateSec 0.5, gameSpeed 2 and deltaTime 0.1, each frame
                // removes 0.2. The timer goes 0.3, then 0.1, then below zero, so the scan runs on
                // the fourth Update after a reset.
                _timeTillNextScan -= deltaTime * gameSpeed;
                return;
            }

            if (TryChangeStateOnScan(out newState))
            {
                _scanBlock.ChangeScanState(newState);
                return;
            }

            ResetTimeTillNextScan();
        }

        protected abstract bool TryChangeStateOnUpdate(out IBorealTargetScanState newState);

        protected abstract bool TryChangeStateOnScan(out IBorealTargetScanState newState);

        public void Damaged(IDamageSource damageSource)
        {
            if (!(damageSource is IAttackTarget attackTarget))
            {
                return;
            }

            // The current target is kept when it is an attack target within attack range that
            // itself deals melee damage. This way a melee attacker already in reach is not
            // replaced by another one.
            if (_targetInfo != null)
            {
                if (TargetType.Attack == _targetInfo.TargetType)
                {
                    if (_targetInfo.Distance <= _borealUnit.AttackRange)
                    {
                        if (_targetInfo.Target is IDamageSource existingDamageSource)
                        {
                            if (DamageType.Melee == existingDamageSource.DamageType)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // Only melee hits from within AttackRange switch the unit to melee aggro, and the new
            // target info records the distance measured to AimPosition.
            var attackType = attackTarget.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            if (DamageType.Melee != attackType)
            {
                return;
            }

            var distance = Vector2.Distance(_borealUnit.Position, attackTarget.AimPosition);
            if (distance > _borealUnit.AttackRange)
            {
                return;
            }

            var targetInfo = new TargetInfo(attackTarget, distance, TargetType.Attack);
            _scanBlock.ChangeScanState(_factory.GetMeleeAggroState(targetInfo));
        }

        public void SpeedUpScan()
        {
            _timeTillNextScan = 0;
        }

        /// <summary>
        /// The timer is restarted before scanning, so a full scan requested from outside also
        /// pushes the next timed scan back by searchRateSec.
        /// </summary>
        public bool TryChangeStateOnFullScan(out IBorealTargetScanState newState)
        {
            ResetTimeTillNextScan();
            return TryChangeStateOnScan(out newState);
        }

        /// <summary>
        /// The distance is refreshed before the unit is told about the change, and the unit
        /// receives the previous target info, which may be null.
        /// </summary>
        protected void UpdateTargetInfo(TargetInfo targetInfo)
        {
            var oldTargetInfo = _targetInfo;
            _targetInfo = targetInfo;
            TryUpdateTargetInfoDistance();

            _borealUnit.TargetChanged(oldTargetInfo);
        }

        private void ResetTimeTillNextScan()
        {
            _timeTillNextScan = _searchRateSec;
        }

        private void TryUpdateTargetInfoDistance()
        {
            if (_targetInfo != null)
            {
                var currentDistance = Vector2.Distance(_borealUnit.Position, _targetInfo.Target.AimPosition);
                _targetInfo.SetDistance(currentDistance);
            }
        }
    }
}
