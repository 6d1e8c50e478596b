/*
 * Flow field toward one target's path cells. Only targets that are moving entities subscribe to
 * cell changes, and each change requests a timed rebuild. A target that is not a moving entity
 * gets its field rebuilt only after cost-field changes or while the field is empty. The fallback
 * direction points at the target's aim position.
 */
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class TargetFlowField : BaseFlowFieldWithTimer
    {
        private readonly ITarget _target;
        public ITarget Target
        {
            get { return _target; }
        }

        /// <summary>
        /// The isBoreal parameter carries the full PathfindingMode, not a flag.
        /// </summary>
        public TargetFlowField(CostField costField, ITarget target, ITickObserver tickObserver, PathfindingMode isBoreal)
            : base(GetFieldCells(target, costField, isBoreal), costField, isBoreal, tickObserver)
        {
            _target = target;

            // Uses the same type test as Disposed, so the handler is removed exactly when it was
            // added.
            if (_target is IMovingEntity movingEntity)
            {
                movingEntity.OnCellChanged += TargetOnCellChanged;
            }
        }

        protected override FlowFieldDirection GetFlowFieldDirection(Cell location)
        {
            return FlowFieldHelper.GetBestDirection(location, _target.AimPosition.ToCell(), IntegrationField);
        }

        protected override IIntegrationField GetFieldCells(PathfindingMode pathfindingMode)
        {
            return GetFieldCells(_target, CostField, pathfindingMode);
        }

        private void TargetOnCellChanged(object sender, CellChangedEventArgs eventArgs)
        {
            PostponedUpdateRequired();
        }

        private static IIntegrationField GetFieldCells(ITarget target, ICostField costField, PathfindingMode pathfindingMode)
        {
            var targetCells = target.PathCells;
            // Copied into a HashSet to drop duplicates and to match TryCalculate's parameter type.
            var cells = new System.Collections.Generic.HashSet<Cell>(targetCells);

            var canReachWallTokenAimCells = FlowFieldHelper.TryCalculate(costField, pathfindingMode, cells, null, out var fieldCells);
            return canReachWallTokenAimCells ? fieldCells : null;
        }

        protected override void Disposed()
        {
            base.Disposed();

            if (_target is IMovingEntity movingEntity)
            {
                movingEntity.OnCellChanged -= TargetOnCellChanged;
            }
        }

        public override string ToString()
        {
            return $"{GetType().Name}: Target={_target.GetType().Name}, Location={_target.PathCells.First().ToPoint()}!";
        }
    }
}
