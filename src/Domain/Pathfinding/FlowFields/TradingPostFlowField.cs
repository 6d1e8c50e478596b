/*
 * Flow field toward a trading post's path cells, without timed rebuilds. The field changes only
 * after cost-field updates or while empty, and only while the post is active. The straight-line
 * fallback points at the post's center cell.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class TradingPostFlowField : BaseFlowField
    {
        private readonly ITradingPost _tradingPost;
        public ITradingPost TradingPost
        {
            get { return _tradingPost; }
        }

        public TradingPostFlowField(CostField costField, ITradingPost tradingPost, ITickObserver tickObserver, PathfindingMode isBoreal)
            : base(GetFieldCells(tradingPost, costField, isBoreal), costField, isBoreal, tickObserver)
        {
            _tradingPost = tradingPost;
        }

        protected override FlowFieldDirection GetFlowFieldDirection(Cell location)
        {
            return FlowFieldHelper.GetBestDirection(location, _tradingPost.CenterCell, IntegrationField);
        }

        protected override IIntegrationField GetFieldCells(PathfindingMode pathfindingMode)
        {
            return GetFieldCells(_tradingPost, CostField, pathfindingMode);
        }

        protected override bool CanRecalculate()
        {
            // An inactive post keeps its last field. Pending rebuilds wait and run on the first
            // tick or lookup after it becomes active.
            return _tradingPost.TradingPostIsActive;
        }

        private static IIntegrationField GetFieldCells(ITradingPost tradingPost, ICostField costField, PathfindingMode pathfindingMode)
        {
            // Passed straight to TryCalculate with no copy into a new set.
            var cells = tradingPost.TradingPostPathCells;

            var canReachWallTokenAimCells = FlowFieldHelper.TryCalculate(costField, pathfindingMode, cells, null, out var fieldCells);
            return canReachWallTokenAimCells ? fieldCells : null;
        }

        public override string ToString()
        {
            return $"{GetType().Name}: Target={_tradingPost.GetType().Name}, Location={_tradingPost.Location}!";
        }
    }
}
