/*
 * Flow field toward every path cell of all of a squad's aims at once, so units head for whichever
 * aim cell is cheapest to reach. Squad updates request a timed rebuild through the base countdown.
 * Rebuilding is held back while the squad is empty. The straight-line fallback points only at the
 * first aim's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class SquadFlowField : BaseFlowFieldWithTimer
    {
        private readonly ISquad _squad;
        public ISquad Squad
        {
            get { return _squad; }
        }

        public SquadFlowField(CostField costField, ISquad squad, PathfindingMode pathfindingMode, ITickObserver tickObserver)
            : base(GetFieldCells(squad, costField, pathfindingMode), costField, pathfindingMode, tickObserver)
        {
            _squad = squad;
            // Unsubscribed in Disposed.
            _squad.OnUpdated += SquadOnUpdated;
        }

        protected override FlowFieldDirection GetFlowFieldDirection(Cell location)
        {
            // When the squad has no aims (as IsNullOrEmpty reports), it returns AimReached with a
            // zero vector rather than a movement direction.
            if (_squad.Aims.IsNullOrEmpty())
            {
                return new FlowFieldDirection(UnityEngine.Vector2.zero, FlowFieldPosition.AimReached);
            }

            // Only the fallback uses the first aim; the field itself covers every aim.
            return FlowFieldHelper.GetBestDirection(location, _squad.Aims.First().AimPosition.ToCell(), IntegrationField);
        }

        protected override IIntegrationField GetFieldCells(PathfindingMode pathfindingMode)
        {
            return GetFieldCells(_squad, CostField, pathfindingMode);
        }

        protected override bool CanRecalculate()
        {
            // An empty squad keeps its old field and leaves pending flags set until it gains aims
            // again.
            return !_squad.IsEmpty;
        }

        private void SquadOnUpdated(object sender, EventArgs eventArgs)
        {
            PostponedUpdateRequired();
        }

        private static IIntegrationField GetFieldCells(ISquad squad, ICostField costField, PathfindingMode pathfindingMode)
        {
            // The union of all aims' path cells; cells shared by several aims collapse into one
            // entry in the set.
            var cells = GetAimCells(squad.Aims);

            var canReachWallTokenAimCells = FlowFieldHelper.TryCalculate(costField, pathfindingMode, cells, null, out var fieldCells);
            return canReachWallTokenAimCells ? fieldCells : null;
        }

        private static HashSet<Cell> GetAimCells(IEnumerable<IAttackTarget> aims)
        {
            var set = new HashSet<Cell>();

            foreach (var aim in aims)
            {
                set.UnionWith(aim.PathCells);
            }

            return set;
        }

        protected override void Disposed()
        {
            base.Disposed();

            _squad.OnUpdated -= SquadOnUpdated;
        }

        public override string ToString()
        {
            return GetType().Name + $": Squad={_squad.GetType().Name}!";
        }
    }
}
