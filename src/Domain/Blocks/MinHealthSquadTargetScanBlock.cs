/*
 * Squad target scanner that fixes the scan filter to MinHealth; all scanning behaviour comes from
 * the base class, which receives the remaining arguments unchanged.
 */
namespace Orx.Core.Domain.Blocks
{
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.GameData.Enums;

    public class MinHealthSquadTargetScanBlock : BaseSquadTargetScanBlock
    {
        public MinHealthSquadTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock, 
            IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec) 
            : base(entity, isActive, attributeBlock, positionBlock, targetObserver, searchRateSec, TargetScanFilterType.MinHealth)
        {
        }
    }
}
