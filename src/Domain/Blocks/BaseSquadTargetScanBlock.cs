/*
 * Scans for an attack target within aggression range, restricted to one assigned squad when one is
 * set and otherwise open to any nearby target, always applying the filter fixed at construction.
 * While a squad is held, its OnDismissed handler stays subscribed. The squad is released when it
 * is dismissed, when it becomes empty during an update, when the current target is cleared, or on
 * dispose.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.GameData.Enums;

    public abstract class BaseSquadTargetScanBlock : BaseAttackTargetScanBlock
    {
        private ISquad _targetSquad;
        private readonly TargetScanFilterType _scanFilter;

        public override ISquad TargetSquad => _targetSquad;


        protected BaseSquadTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock, IPositionBlock positionBlock,
            ITargetObserver targetObserver, float searchRateSec, TargetScanFilterType scanFilter) 
            : base(entity, isActive, attributeBlock, positionBlock, searchRateSec, targetObserver)
        {
            _scanFilter = scanFilter;
        }
        
        /// <summary>
        /// Releases any previous squad first so that its dismissal handler is detached, then
        /// subscribes to the new one; targetSet must be non-null because its event is subscribed
        /// directly.
        /// </summary>
        public void SetTargetSet(ISquad targetSet)
        {
            ClearTargetSquad();
            
            _targetSquad = targetSet;
            _targetSquad.OnDismissed += TargetSquadOnDismissed;
            
            SpeedUpScan();
        }

        protected override void Updating()
        {
            base.Updating();

            // An empty squad is released, so GetTarget falls back to the unrestricted
            // nearest-target search.
            if (_targetSquad != null && _targetSquad.IsEmpty)
            {
                ClearTargetSquad();
            }
        }
        
        protected override void TargetCleared()
        {
            base.TargetCleared();
            ClearTargetSquad();
        }

        protected override float GetScanRange()
        {
            return Entity.AgrRange;
        }

        protected override IAttackTarget GetTarget(IDamageSource entity, out float distance)
        {
            // With a squad set, only that squad's members are candidates; otherwise any target the
            // observer finds in range is.
            if (_targetSquad != null)
            {
                return TargetObserver.GetBestNearestTargetBySquad(_targetSquad, entity, GetScanRange(),
                    PositionBlock.Position, false, out distance, _scanFilter);
            }
            return TargetObserver.GetBestNearestTarget(entity, GetScanRange(), PositionBlock.Position,
                            false, out distance, _scanFilter);
        }

        /// <summary>
        /// Once the squad is gone, the scan is sped up only when the block is not already in
        /// aggression mode.
        /// </summary>
        private void TargetSquadOnDismissed(object sender, EventArgs e)
        {
            ClearTargetSquad();
            if (!InAggressionMode)
            {
                SpeedUpScan();
            }
        }

        /// <summary>
        /// The null check makes this safe to call repeatedly from the update, target-cleared,
        /// dismissal and dispose paths.
        /// </summary>
        private void ClearTargetSquad()
        {
            if (_targetSquad != null)
            {
                _targetSquad.OnDismissed -= TargetSquadOnDismissed;
                _targetSquad = null;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            ClearTargetSquad();
        }
    }
}
