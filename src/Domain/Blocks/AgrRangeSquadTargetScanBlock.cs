/*
 * A squad target scan block with no behaviour of its own. It passes every dependency to
 * BaseSquadTargetScanBlock and fixes the scan filter to TargetScanFilterType.Default.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public class AgrRangeSquadTargetScanBlock : BaseSquadTargetScanBlock
    {
        public AgrRangeSquadTargetScanBlock(IDamageSource entity, bool isActive, AttributeBlock attributeBlock,
            IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec) :
            base(entity, isActive, attributeBlock, positionBlock, targetObserver, searchRateSec,
                TargetScanFilterType.Default)
        {
        }
    }
}
