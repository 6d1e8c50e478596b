/*
 * Holds what every druid scan state needs: the owning block, the unit, the target, wonder, combat
 * and relic-slot observers, and the search rate.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Druid
{
    public class BorealDruidTargetScanContext: IBorealTargetScanContext
    {
        public IBorealTargetScanBlock TargetScanBlock { get; }
        public IBorealUnit BorealUnit { get; }
        public ITargetObserver TargetObserver { get; }
        public WonderTargetObserver WonderTargetObserver { get; }
        /// <summary>
        /// Set from the constructor, unlike the default and rogue contexts, which return null. The
        /// follow state calls StartFollow and StopFollow on it, so it must not be null when a druid
        /// follows a target.
        /// </summary>
        public IBorealCombatObserver BorealCombatObserver { get; }
        public IRelicSlotObserver RelicSlotObserver { get; }
        /// <summary>
        /// Seconds value copied unchanged from the block.
        /// </summary>
        public float SearchRateSec { get; }

        public BorealDruidTargetScanContext(
            BorealDruidTargetScanBlock borealDruidTargetScanBlock,
            BorealDruidUnit borealWarrior,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IBorealCombatObserver borealCombatObserver,
            IRelicSlotObserver relicSlotObserver,
            float searchRateSec)
        {
            TargetScanBlock = borealDruidTargetScanBlock;
            BorealUnit = borealWarrior;
            TargetObserver = targetObserver;
            WonderTargetObserver = wonderTargetObserver;
            BorealCombatObserver = borealCombatObserver;
            RelicSlotObserver = relicSlotObserver;
            SearchRateSec = searchRateSec;
        }
    }
}
