/*
 * Holds what every archer scan state reads: the owning block, the unit, the target, wonder and
 * relic-slot observers, and the scan interval in seconds. The constructor sets each value once and
 * nothing changes it afterwards.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.Archer
{
    public class BorealArcherTargetScanContext : IBorealTargetScanContext
    {
        public IBorealTargetScanBlock TargetScanBlock { get; }
        public IBorealUnit BorealUnit { get; }
        public ITargetObserver TargetObserver { get; }
        public WonderTargetObserver WonderTargetObserver { get; }
        public IRelicSlotObserver RelicSlotObserver { get; }
        /// <summary>
        /// The archer has no combat observer, so this always returns null and any state reading it
        /// gets null for archers.
        /// </summary>
        public IBorealCombatObserver BorealCombatObserver { get => null; }
        public float SearchRateSec { get; }

        public BorealArcherTargetScanContext(BorealArcherTargetScanBlock borealArcherTargetScanBlock,
            BorealArcherUnit borealArcher,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver,
            float searchRateSec)
        {
            TargetScanBlock = borealArcherTargetScanBlock;
            BorealUnit = borealArcher;
            TargetObserver = targetObserver;
            WonderTargetObserver = wonderTargetObserver;
            RelicSlotObserver = relicSlotObserver;
            SearchRateSec = searchRateSec;
        }
    }
}
