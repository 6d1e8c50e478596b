/*
 * Carries a relic to its reserved slot and installs it. The constructor subscribes to a flow field
 * targeting the slot, and targeting ticks refresh the direction from it. After the base rules, the
 * relic is installed and control passes to GetStateOnNoEnemy in three cases: no field can be
 * obtained, the field is empty, or the unit's cell reaches the aim. GetStateOnNoEnemy then picks
 * the next no-enemy activity.
 */
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitRelicDeliveryState : BaseBorealUnitNoTargetActiveState<BorealDruidUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateContext _context;
        private readonly BorealDruidUnitStateFactory _factory;
        private readonly PathService _pathService;
        /// <summary>
        /// Filled by the factory from the entity's reserved relic slot.
        /// </summary>
        private readonly RelicSlot _destinationRelicSlot;

        private TargetFlowField _path;
        private FlowFieldDirection _flowFieldDirection;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.DeliveringRelic;
        public bool HasPath => true;
        public Vector3 Direction => _flowFieldDirection.MapDirection;

        public BorealDruidUnitRelicDeliveryState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory, RelicSlot relicSlot) : base(context, factory)
        {
            _context = context;
            _factory = factory;
            _pathService = context.PathService;
            _destinationRelicSlot = relicSlot;

            // The direction is read only when a field was obtained.
            if (TryUpdatePath())
            {
                UpdateDirection();
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // A missing or empty field still installs the relic, so here installation does not
            // wait for the unit to reach the slot.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                InstallRelic();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            // Arrival is decided by the field's IsAimReached for the unit's cell, not by a
            // distance check.
            if (_path.IsAimReached(Entity.Cell))
            {
                InstallRelic();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            UpdateDirection();
        }

        /// <returns>true if there is a path available</returns>
        private bool TryUpdatePath()
        {
            // Subscribes only once. Later calls just report whether a field exists, so the
            // subscription is never retargeted.
            if (_path == null)
            {
                _pathService.TargetFlowFieldObserver.TrySubscribe(_destinationRelicSlot, out _path, Pathfinding.FlowFields.PathfindingMode.Boreal);
            }

            return _path != null;
        }

        private void UpdateDirection()
        {
            _flowFieldDirection = _path.GetMapVector(Entity.Cell);
        }

        private void InstallRelic()
        {
            _context.Entity.InstallCarriedRelic();
        }
    }
}
