/*
 * Holds a boreal unit's current target-scan state and forwards activation, per-frame updates,
 * damage and scan speed-ups to it, so behaviour changes by swapping states rather than by
 * branching here. Subclasses supply the shopping, looking-for-target and relic-delivery states
 * through the abstract getters, and the public transition methods install them through
 * ChangeScanState. That method disposes the old state before switching, then tells the unit when
 * the target or aggression mode differs. A state must be installed before any forwarding member is
 * called, because those members use the current state without a null check.
 */
using global::Orx.Core.Domain.Interfaces;
using global::Orx.Core.Domain.Units;
using global::Orx.Core.GameData;
using global::Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock
{
    public abstract class BaseBorealTargetScanBlock<TBorealEntity> : IBorealTargetScanBlock
        where TBorealEntity : IBorealUnit
    {
        private readonly TBorealEntity          _borealUnit;
        private          IBorealTargetScanState _currentScanState;
        /// <summary>
        /// Setter only: a subclass can assign a state directly, which skips the disposal and change
        /// notifications that ChangeScanState performs.
        /// </summary>
        protected        IBorealTargetScanState CurrentScanState { set => _currentScanState = value; }
        public           TargetInfo Target => _currentScanState.Target;

        public bool InAggressionMode => _currentScanState.InAggressionMode;

        protected BaseBorealTargetScanBlock(TBorealEntity borealUnit) { _borealUnit = borealUnit; }
        
        public void Activate()   { _currentScanState.Activate(); }
        public void Deactivate() { _currentScanState.Deactivate(); }

        public void SpeedUpScan() { _currentScanState.SpeedUpScan(); }
        public void OnUpdate(float gameSpeed, float deltaTime) { _currentScanState.Update(gameSpeed, deltaTime); }
        public void Damaged(IDamageSource damageSource) { _currentScanState.Damaged(damageSource); }

        public bool HasTargetInAttackRange()
        {
            if (Target == null)
            {
                return false;
            }

            // The range is read from the unit's attributes on every call, so a change to
            // AttackRange takes effect on the next check.
            var attackRange = _borealUnit.GetAttributeValue<float>(AttributeEnum.AttackRange);
            return Target.IsInRange(attackRange);
        }

        protected abstract IBorealTargetScanState GetShoppingState();
        protected abstract IBorealTargetScanState GetLookingForTargetState();
        protected abstract IBorealTargetScanState GetRelicDeliveryState();
        #region State Transition

        public void ShoppingStarted()  { ChangeScanState(GetShoppingState()); }
        public void ShoppingFinished() { ChangeScanState(GetLookingForTargetState()); }
        public void RelicDeliveryStarted()  { ChangeScanState(GetRelicDeliveryState()); }

        #endregion

        #region State Transition

        public void ChangeScanState(IBorealTargetScanState newState) 
        {
            // Both values are captured before disposal. With no previous state they are null, so
            // the first install reports a target change whenever the new target is non-null, and
            // always reports an aggression change, since null never equals true or false.
            var previousTarget = _currentScanState?.Target;
            var previousInAggressionMode = _currentScanState?.InAggressionMode;
            _currentScanState?.Dispose();
            _currentScanState = newState;
            if (previousTarget != _currentScanState.Target)
            {
                // The unit receives the old target, which is null after the first install or after
                // a state with no target.
                _borealUnit.TargetChanged(previousTarget);
            }
            
            if (previousInAggressionMode != _currentScanState.InAggressionMode)
            {
                _borealUnit.AggressionModeChanged();
            }
        }

        #endregion

        public void ForceTargetScan()
        {
            // Because of the short-circuit, the full rescan runs only when the current state
            // allows a forced change.
            if (_currentScanState.CanForceChangeState && _currentScanState.TryChangeStateOnFullScan(out var newState))
            {
                ChangeScanState(newState);
            }
        }
    }
}
