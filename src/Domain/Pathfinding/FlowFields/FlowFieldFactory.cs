/*
 * Construction entry points for the four flow-field kinds. The squad and target factories catch
 * ApplicationException from their constructors, including the field build that runs inside them,
 * and return null instead. Callers of those two must handle null. The cell and trading-post
 * factories let every exception propagate. Each created field registers with the tick observer and
 * must be disposed to unregister.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public static class FlowFieldFactory
    {
        public static CellFlowField CreateCellFlowField(CostField costField, Cell aim, PathfindingMode pathfindingMode, ITickObserver tickObserver)
        {
            return new CellFlowField(costField, aim, tickObserver, pathfindingMode);
        }

        public static TradingPostFlowField CreateTradingPostFlowField(CostField costField, ITradingPost aim, PathfindingMode pathfindingMode, ITickObserver tickObserver)
        {
            return new TradingPostFlowField(costField, aim, tickObserver, pathfindingMode);
        }

        public static SquadFlowField CreateSquadFlowField(CostField costField, ISquad aim, PathfindingMode pathfindingMode, ITickObserver tickObserver)
        {
            try
            {
                var field = new SquadFlowField(costField, aim, pathfindingMode, tickObserver);
                return field;
            }
            catch (ApplicationException)
            {
                return null;
            }
        }

        public static TargetFlowField CreateTargetFlowField(CostField costField, ITarget aim, PathfindingMode pathfindingMode, ITickObserver tickObserver)
        {
            try
            {
                var field = new TargetFlowField(costField, aim, tickObserver, pathfindingMode);
                return field;
            }
            catch (ApplicationException)
            {
                return null;
            }
        }
    }
}
