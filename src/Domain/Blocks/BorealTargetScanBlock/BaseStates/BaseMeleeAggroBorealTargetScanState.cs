/*
 * Locks the unit onto a melee attacker that hit it. While the target still exists in the target
 * observer and stays within AgrRange, Update keeps this state. Otherwise it runs a full scan and
 * lets the factory choose the next state. Damage, scan speed-ups and full-scan requests are
 * ignored here, and the state reports aggression mode with no forced change allowed.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseMeleeAggroBorealTargetScanState : BaseActiveBorealTargetScanState, IBorealTargetScanState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        /// <summary>
        /// This field is readonly, so this state never swaps its target and never recomputes the
        /// distance itself.
        /// </summary>
        private readonly TargetInfo _targetInfo;
        private readonly IBorealUnit _borealUnit;
        private readonly ITargetObserver _targetObserver;
        private readonly IBorealTargetScanBlock _scanBlock;

        public TargetInfo Target => _targetInfo;

        public bool InAggressionMode => true;

        public bool CanForceChangeState => false;

        protected BaseMeleeAggroBorealTargetScanState(IBorealTargetScanStateFactory factory,
            IBorealTargetScanContext context,
            TargetInfo targetInfo) : base(factory, context)
        {
            _factory = factory;
            _targetInfo = targetInfo;
            _scanBlock = context.TargetScanBlock;
            _borealUnit = context.BorealUnit;
            _targetObserver = context.TargetObserver;
        }

        public void Update(float gameSpeed, float deltaTime)
        {
            // These checks run on every Update with no timer, and AgrRange, not AttackRange,
            // decides when the attacker counts as gone.
            if (_targetObserver.TargetExists(_targetInfo.Target) &&
                _targetInfo.IsInRange(_borealUnit.AgrRange))
            {
                return;
            }

            var fullScanTargetInfo = Scan();
            var state = _factory.GetStateByTarget(fullScanTargetInfo);

            _scanBlock.ChangeScanState(state);
        }

        public void Damaged(IDamageSource damageSource)
        {
            // Do nothing
        }

        public void SpeedUpScan()
        {
            // Do nothing
        }

        public bool TryChangeStateOnFullScan(out IBorealTargetScanState newState)
        {
            newState = null;
            return false;
        }
    }
}
