/*
 * Attack-target scanner that searches the whole aggression range with the default filter. It
 * overrides Damaged with an empty body, so being hit never changes its target selection.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.GameData.Enums;

    public class NonDamageReAgrTargetScanBlock : BaseAttackTargetScanBlock
    {
        public NonDamageReAgrTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock, 
            IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec)
            : base(entity, isActive, attributeBlock, positionBlock, searchRateSec, targetObserver)
        {
        }

        /// <summary>
        /// The range is read from the entity on each call, so a changed aggression range applies
        /// from the next scan.
        /// </summary>
        protected override float GetScanRange()
        {
            return Entity.AgrRange;
        }

        protected override IAttackTarget GetTarget(IDamageSource entity, out float distance)
        {
            return TargetObserver.GetBestNearestTarget(entity, GetScanRange(), PositionBlock.Position, false, out distance, TargetScanFilterType.Default);
        }

        /// <summary>
        /// Do not update target on attack
        /// </summary>
        public override void Damaged(IDamageSource damageSource) { }
    }
}
