/*
 * Holds the owning block, the unit, the observers and the search rate, which every default boreal
 * scan state receives through the factory; all of it is set once in the constructor.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Blocks.BorealTargetScanBlock.DefaultBoreal
{
    public class DefaultBorealTargetScanContext: IBorealTargetScanContext
    {
        public IBorealTargetScanBlock TargetScanBlock { get; }
        public IBorealUnit BorealUnit { get; }
        public ITargetObserver TargetObserver { get; }
        public WonderTargetObserver WonderTargetObserver { get; }
        public IRelicSlotObserver RelicSlotObserver { get; }
        /// <summary>
        /// Always null here, because the default constructor takes no combat observer; any state
        /// that reads this property for a default unit gets null.
        /// </summary>
        public IBorealCombatObserver BorealCombatObserver => null;
        /// <summary>
        /// Interval in seconds, passed through unchanged from the block's constructor.
        /// </summary>
        public float SearchRateSec { get; }

        public DefaultBorealTargetScanContext(
            DefaultBorealTargetScanBlock defaultBorealTargetScanBlock,
            IBorealUnit borealWarrior,
            ITargetObserver targetObserver,
            WonderTargetObserver wonderTargetObserver,
            IRelicSlotObserver relicSlotObserver,
            float searchRateSec)
        {
            TargetScanBlock = defaultBorealTargetScanBlock;
            BorealUnit = borealWarrior;
            TargetObserver = targetObserver;
            WonderTargetObserver = wonderTargetObserver;
            RelicSlotObserver = relicSlotObserver;
            SearchRateSec = searchRateSec;
        }
    }
}
