/*
 * Flow field toward one fixed cell. The field is built at construction and rebuilt only after
 * cost-field changes or while it is empty. When the field gives no cheaper step, the fallback is a
 * straight line toward that cell.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class CellFlowField : BaseFlowField
    {
        public Cell Cell { get; }

        public CellFlowField(CostField costField, Cell cell, ITickObserver tickObserver, PathfindingMode pathfindingMode)
            : base(GetFieldCells(cell, costField, pathfindingMode), costField, pathfindingMode, tickObserver)
        {
            Cell = cell;
        }

        /// <summary>
        /// Static so it can run inside the base-constructor call, before Cell is assigned. It
        /// returns null when the cell lies outside the field or TryCalculate reports that no cell
        /// was improved.
        /// </summary>
        private static IIntegrationField GetFieldCells(Cell cell, ICostField costField, PathfindingMode pathfindingMode)
        {
            var cells = new HashSet<Cell>
            {
                cell
            };

            var canReachWallTokenAimCells = FlowFieldHelper.TryCalculate(costField, pathfindingMode, cells, null, out var fieldCells);
            return canReachWallTokenAimCells ? fieldCells : null;
        }

        protected override FlowFieldDirection GetFlowFieldDirection(Cell location)
        {
            return FlowFieldHelper.GetBestDirection(location, Cell, IntegrationField);
        }

        protected override IIntegrationField GetFieldCells(PathfindingMode pathfindingMode)
        {
            return GetFieldCells(Cell, CostField, pathfindingMode);
        }

        public override string ToString()
        {
            return $"{GetType().Name}: Target= CELL, Cell={Cell}, Location={Cell.ToPoint()}!";
        }
    }
}
