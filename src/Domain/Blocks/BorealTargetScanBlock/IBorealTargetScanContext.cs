/*
 * Declares the collaborators a boreal scan state can reach: the owning scan block, the unit,
 * several observers, and the search rate in seconds.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock
{
    public interface IBorealTargetScanContext
    {
        IBorealTargetScanBlock TargetScanBlock { get; }
        IBorealUnit BorealUnit { get; }
        ITargetObserver TargetObserver { get; }
        WonderTargetObserver WonderTargetObserver { get; }
        IBorealCombatObserver BorealCombatObserver { get; }
        IRelicSlotObserver RelicSlotObserver { get; }
        float SearchRateSec { get; }
    }
}
