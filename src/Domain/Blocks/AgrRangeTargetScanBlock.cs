/*
 * Scans for a single attack target within the entity's AgrRange. It asks the shared target
 * observer for the best nearest target around the block's current position, using the default
 * filter.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public class AgrRangeTargetScanBlock : BaseAttackTargetScanBlock
    {
        public AgrRangeTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock,
            IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec) :
            base(entity, isActive, attributeBlock, positionBlock, searchRateSec, targetObserver)
        {
        }

        protected override float GetScanRange() => Entity.AgrRange;

        /// <summary>
        /// The range comes from GetScanRange, so AgrRange is read on every scan. The false flag and
        /// the distance out value go straight through to and from the observer.
        /// </summary>
        protected override IAttackTarget GetTarget(IDamageSource entity, out float distance) =>
            TargetObserver.GetBestNearestTarget(entity, GetScanRange(), PositionBlock.Position, false, out distance, TargetScanFilterType.Default);
    }
}
