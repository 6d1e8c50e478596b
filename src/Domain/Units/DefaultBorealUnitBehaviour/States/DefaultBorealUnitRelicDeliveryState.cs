/*
 * Carries a relic to the reserved relic slot. It subscribes to a flow field toward the slot and
 * steers by sampling that field at the unit's cell on each targeting tick. The relic is installed
 * when the aim is reached, or when no path is available or the path is empty; the factory then
 * chooses the no-enemy follow-up. A transition taken by the base state leaves the relic
 * uninstalled.
 */
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates.BorealUnit;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitRelicDeliveryState : BaseBorealUnitNoTargetActiveState<IBorealUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateContext _context;
        private readonly DefaultBorealUnitStateFactory _factory;
        private readonly PathService _pathService;
        private readonly RelicSlot _destinationRelicSlot;

        /// <summary>
        /// Null until a subscription succeeds; TryUpdatePath retries on each check while it is
        /// null.
        /// </summary>
        private TargetFlowField _path;
        private FlowFieldDirection _flowFieldDirection;

        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.DeliveringRelic;

        public bool HasPath => true;
        /// <summary>
        /// Returns the last sampled direction, which is set only once a path exists.
        /// </summary>
        public Vector3 Direction => _flowFieldDirection.MapDirection;

        public DefaultBorealUnitRelicDeliveryState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory, RelicSlot relicSlot)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
            _pathService = context.PathService;
            _destinationRelicSlot = relicSlot;

            // The direction is sampled only after a successful subscription, since UpdateDirection
            // reads _path.
            var canValidate = TryUpdatePath();

            if (canValidate)
            {
                UpdateDirection();
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Short-circuiting guarantees _path is non-null before IsEmpty is read. With no usable
            // path, the relic is installed where the unit stands.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                InstallRelic();
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            // Reaching the flow field's aim cell completes delivery.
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

        private bool TryUpdatePath()
        {
            if (_path == null)
            {
                // Subscribes once; after success the same field is reused for the rest of the
                // state.
                _pathService.TargetFlowFieldObserver.TrySubscribe(_destinationRelicSlot, out _path, PathfindingMode.Boreal);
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
