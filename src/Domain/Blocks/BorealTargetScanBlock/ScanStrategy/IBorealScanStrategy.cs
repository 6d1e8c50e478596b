/*
 * Declares a strategy that returns the TargetInfo picked by a full scan.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.ScanStrategy
{
    public interface IBorealScanStrategy
    {
        TargetInfo GetTargetOnFullScan();
    }
}
