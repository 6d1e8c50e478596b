/*
 * Shared base for scan blocks whose entity is a damage source and whose targets are attack
 * targets. It fixes TargetType to Attack.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Blocks
{
    public abstract class BaseAttackTargetScanBlock :
        BaseScanBlock<IAttackTarget, IDamageSource>
    {
        public override TargetType TargetType => TargetType.Attack;

        /// <summary>
        /// This constructor takes searchRateSec before targetObserver, and the base call passes
        /// them in the opposite order.
        /// </summary>
        protected BaseAttackTargetScanBlock(IDamageSource entity,
            bool isActive, AttributeBlock attributeBlock, IPositionBlock positionBlock, float searchRateSec,
            ITargetObserver targetObserver)
            : base(entity, isActive, attributeBlock, positionBlock, targetObserver, searchRateSec)
        {
        }
    }
}
