/*
 * Supplies a steering direction for each cell toward an aim, read from an integration field that
 * is rebuilt lazily. Subclasses decide how the field is built (GetFieldCells) and how a direction
 * is picked from it (GetFlowFieldDirection). This base decides when a rebuild happens. A
 * cost-field update only marks the field outdated, and the rebuild runs on the next path tick or
 * the next GetMapVector call, which also clears the per-cell direction cache. CanRecalculate can
 * hold a rebuild back. A build that yields null keeps IsEmpty true, so every later tick tries
 * again.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public abstract class BaseFlowField : BaseField, IFlowField, IRecalculatePathTickConsumer
    {
        /// <summary>
        /// Directions memoized per cell for the current integration field. It is cleared before
        /// every rebuild, so no cached direction outlives the field it came from.
        /// </summary>
        private readonly Dictionary<Cell, FlowFieldDirection> _bestDirectionsCache = new Dictionary<Cell, FlowFieldDirection>();

        private IIntegrationField _integrationField;
        private readonly ITickObserver _tickObserver;
        private readonly PathfindingMode _pathfindingMode;
        /// <summary>
        /// Set by cost-field updates and cleared only in Recalculated. A rebuild that yields null
        /// therefore leaves it set.
        /// </summary>
        private bool _isOutdated;

        protected ICostField CostField { get; }
        protected IIntegrationField IntegrationField
        {
            get { return _integrationField; }
        }

        public bool IsEmpty { get; private set; }

        protected BaseFlowField(IIntegrationField integrationField, ICostField costField, PathfindingMode pathfindingMode,
            ITickObserver tickObserver, bool withCalculate = false)
            : base(costField.Width, costField.Height, costField.MaxX, costField.MaxY)
        {
            _integrationField = integrationField;
            _tickObserver = tickObserver;
            _pathfindingMode = pathfindingMode;
            CostField = costField;
            // Both subscriptions are undone in Disposed. Until then, the cost field's event and
            // the tick observer hold a reference to this instance.
            CostField.OnUpdated += CostFieldOnUpdated;

            tickObserver.RegisterRecalculatePathTickConsumer(this);

            // Without withCalculate, the given field is stored as is, and IsEmpty keeps its
            // default false until the first Recalculate.
            if (withCalculate)
            {
                Recalculate(integrationField);
            }
        }

        protected abstract FlowFieldDirection GetFlowFieldDirection(Cell location);

        protected abstract IIntegrationField GetFieldCells(PathfindingMode pathfindingMode);

        public FlowFieldDirection GetMapVector(Cell location)
        {
            // Rebuild first, so the cache lookup below never serves a direction computed from a
            // field that has just been replaced.
            TryRecalculate();

            if (_bestDirectionsCache.TryGetValue(location, out var cachedValue))
            {
                return cachedValue;
            }

            var directionInfo = GetFlowFieldDirection(location);
            _bestDirectionsCache.Add(location, directionInfo);
            return directionInfo;
        }

        public bool IsAimReached(Cell location)
        {
            // Reads the stored field directly without TryRecalculate, so the answer reflects the
            // last rebuild even if the cost field has changed since.
            if (_integrationField == null)
            {
                return false;
            }

            // World coordinates are shifted by MaxX/MaxY into array indices: with MaxX 10, x -10
            // maps to index 0 and x 5 to index 15. Cells outside the array and unvisited (null)
            // cells count as not reached.
            var cellX = location.x + MaxX;
            var cellY = location.y + MaxY;
            if (cellX < 0 || cellY < 0 || cellX >= _integrationField.Width || cellY >= _integrationField.Height)
            {
                return false;
            }

            var fieldCell = _integrationField.Cells[cellX, cellY];
            return fieldCell?.IsAim() == true;
        }

        public virtual void OnRecalculatePathTick(float gameSpeed, float deltaTime)
        {
            TryRecalculate();
        }

        private void CostFieldOnUpdated(CostCell[,] costs)
        {
            _isOutdated = true;
        }

        private void TryRecalculate()
        {
            // CanRecalculate lets a subclass defer the rebuild. When it does, all flags stay set
            // and a later tick or lookup tries again.
            if (IsRecalculateRequired() && CanRecalculate())
            {
                var integrationField = GetFieldCells(_pathfindingMode);

                _bestDirectionsCache.Clear();
                Recalculate(integrationField);
            }

        }

        private void Recalculate(IIntegrationField integrationField)
        {
            // A null field marks the instance empty and skips Recalculated. _isOutdated and the
            // subclass flags then stay set, so IsRecalculateRequired keeps returning true.
            IsEmpty = integrationField == null;
            _integrationField = integrationField;

            if (integrationField != null)
            {
                Recalculated();
            }
        }

        protected virtual bool CanRecalculate()
        {
            return true;
        }

        protected virtual bool IsRecalculateRequired()
        {
            return _isOutdated || IsEmpty;
        }

        protected virtual void Recalculated()
        {
            _isOutdated = false;
        }

        protected override void Disposed()
        {
            base.Disposed();

            CostField.OnUpdated -= CostFieldOnUpdated;
            _tickObserver.RemoveRecalculatePathTickConsumer(this);
        }
    }
}
