/*
 * Delays rebuilds triggered by aim changes. The first PostponedUpdateRequired call starts a
 * five-tick countdown, and later calls are ignored until a rebuild clears the request. A
 * constantly moving aim is therefore re-tracked at most once per countdown. Cost-field changes
 * still rebuild under the base rules.
 */
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public abstract class BaseFlowFieldWithTimer : BaseFlowField
    {
        private const int TicksToRecalculation = 5;

        private bool _updateByTimerRequired;
        private int _ticksToRecalculationLeft = TicksToRecalculation;

        protected BaseFlowFieldWithTimer(
            IIntegrationField integrationField,
            ICostField costField,
            PathfindingMode pathfindingMode,
            ITickObserver tickObserver)
            : base(integrationField, costField, pathfindingMode, tickObserver, false)
        {
        }

        public override void OnRecalculatePathTick(float gameSpeed, float deltaTime)
        {
            // The counter drops before the base tick runs. After a request sets it to 5, ticks one
            // to five bring it to 4, 3, 2, 1 and 0, and the fifth tick both reaches zero and
            // triggers the rebuild.
            if (_updateByTimerRequired && _ticksToRecalculationLeft > 0)
            {
                _ticksToRecalculationLeft--;
            }

            base.OnRecalculatePathTick(gameSpeed, deltaTime);
        }

        protected void PostponedUpdateRequired()
        {
            if (_updateByTimerRequired)
            {
                return;
            }

            _updateByTimerRequired = true;
            ResetTicksLeft();
        }

        protected override bool IsRecalculateRequired()
        {
            // If CanRecalculate blocks the rebuild, the counter stays at zero and the rebuild runs
            // on the first tick or lookup where it is allowed.
            return base.IsRecalculateRequired() || _updateByTimerRequired && !(_ticksToRecalculationLeft > 0);
        }

        protected override void Recalculated()
        {
            base.Recalculated();

            // Any rebuild, including one caused by a cost change, cancels a pending timed update.
            // The counter is only reset by the next request.
            _updateByTimerRequired = false;
        }

        private void ResetTicksLeft()
        {
            _ticksToRecalculationLeft = TicksToRecalculation;
        }
    }
}
