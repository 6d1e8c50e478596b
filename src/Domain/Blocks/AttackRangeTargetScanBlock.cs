/*
 * Scans for a single attack target within the entity's AttackRange. It uses the same observer
 * query as AgrRangeTargetScanBlock, differing only in which range property bounds the search.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public class AttackRangeTargetScanBlock : BaseAttackTargetScanBlock
    {
        public AttackRangeTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock,
            IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec) :
            base(entity, isActive, attributeBlock, positionBlock, searchRateSec, targetObserver)
        {
        }

        /// <summary>
        /// Read on each call rather than cached, so a changed AttackRange applies from the next
        /// scan.
        /// </summary>
        protected override float GetScanRange() => Entity.AttackRange;

        /// <summary>
        /// Position is taken from the position block at call time, so the search is centred
        /// wherever the entity currently stands.
        /// </summary>
        protected override IAttackTarget GetTarget(IDamageSource entity, out float distance) =>
            TargetObserver.GetBestNearestTarget(entity, GetScanRange(), PositionBlock.Position, false, out distance, TargetScanFilterType.Default);
    }
}
