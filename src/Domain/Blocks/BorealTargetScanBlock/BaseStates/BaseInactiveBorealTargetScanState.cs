/*
 * Represents a unit whose scanning is switched off: most members do nothing and it reports no
 * target. Activate runs one full scan and picks the next state by priority. A taunting attack
 * target comes first, then delivering a carried relic, then a reserved collectable wonder.
 * Otherwise the state follows whatever the scan found, and looking-for-target is used when nothing
 * was found.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.BaseStates
{
    public abstract class BaseInactiveBorealTargetScanState : BaseBorealTargetScanState, IBorealTargetScanState
    {
        private readonly IBorealTargetScanStateFactory _factory;
        private readonly IBorealTargetScanBlock _scanBlock;
        private readonly IBorealUnit _borealUnit;

        public TargetInfo Target => null;

        public bool InAggressionMode => false;

        public bool CanForceChangeState => false;

        protected BaseInactiveBorealTargetScanState(IBorealTargetScanStateFactory factory, IBorealTargetScanContext context) : base(context)
        {
            _factory = factory;
            _scanBlock = context.TargetScanBlock;
            _borealUnit = context.BorealUnit;
        }

        public void Update(float gameSpeed, float deltaTime)
        {
            // Do nothing
        }

        public void Damaged(IDamageSource damageSource)
        {
            // Do nothing
        }

        public void SpeedUpScan()
        {
            // Do nothing
        }

        public void Activate()
        {
            IBorealTargetScanState state;

            var fullScanTargetInfo = Scan();
            // An Attack-type target is cast to IAttackTarget to read IsTaunt, and a null scan
            // result skips this branch because of the null-conditional check.
            if (fullScanTargetInfo?.TargetType == TargetType.Attack && ((IAttackTarget)fullScanTargetInfo.Target).IsTaunt)
            {
                state = _factory.GetStateByTarget(fullScanTargetInfo);
            }
            else if (_borealUnit.CarriedRelicWonder != null)
            {
                state = _factory.GetRelicDeliveryState();
            }
            else if (_borealUnit.ReservedCollectableWonderTarget != null)
            {
                // The reserved wonder goes through GetStateByTarget, so it becomes a tracking
                // state instead of going straight to collecting.
                state = _factory.GetStateByTarget(_borealUnit.ReservedCollectableWonderTarget);
            }
            else
            {
                state = _factory.GetStateByTarget(fullScanTargetInfo);
            }

            _scanBlock.ChangeScanState(state);
        }

        public void Deactivate()
        {
            // Do nothing
        }

        /// <summary>
        /// This always reports no change, so a full scan never moves a unit out of the inactive
        /// state.
        /// </summary>
        public bool TryChangeStateOnFullScan(out IBorealTargetScanState newState)
        {
            newState = null;
            return false;
        }

        public void Dispose()
        {
            // Do nothing
        }
    }
}
