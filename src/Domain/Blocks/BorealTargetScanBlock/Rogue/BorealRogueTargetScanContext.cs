/*
 * Bundles the owning block, the rogue unit, the target, wonder and relic-slot observers, and the
 * search rate for every rogue scan state.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Rogue
{
    public class BorealRogueTargetScanContext: IBorealTargetScanContext
    {
        public IBorealTargetScanBlock TargetScanBlock { get; }
        public IBorealUnit BorealUnit { get; }
        public ITargetObserver TargetObserver { get; }
        public WonderTargetObserver WonderTargetObserver { get; }
        public IRelicSlotObserver RelicSlotObserver { get; }
        /// <summary>
        /// Always null, because the rogue constructor takes no combat observer; states that read it
        /// for a rogue get null.
        /// </summary>
        public IBorealCombatObserver BorealCombatObserver => null;
        public float SearchRateSec { get; }

        public BorealRogueTargetScanContext(
            BorealRogueTargetScanBlock borealRogueTargetScanBlock,
            BorealRogueUnit borealRogue,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver,
            float searchRateSec)
        {
            // Keeps a back-reference to the block so that states created later can reach it.
            TargetScanBlock = borealRogueTargetScanBlock;
            BorealUnit = borealRogue;
            TargetObserver = targetObserver;
            WonderTargetObserver = wonderTargetObserver;
            RelicSlotObserver = relicSlotObserver;
            SearchRateSec = searchRateSec;
        }
    }
}
