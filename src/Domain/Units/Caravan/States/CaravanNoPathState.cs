/*
 * Holds the caravan still until a flow field to its destination becomes available. The destination
 * is fixed at entry: the bazaar if the caravan is loaded, otherwise the trading post. On each
 * targeting tick it tries to subscribe. On success it releases the subscription at once and
 * returns to the factory's active state.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.Caravan.States
{
    public class CaravanNoPathState : BaseActiveState<CaravanUnit, ICaravanUnitState>, ICaravanUnitState
    {
        private readonly PathService _pathService;
        private readonly CaravanUnitStateFactory _factory;
        private readonly ITradingPost _destination;
        
        public CaravanUnitStateCode Code => CaravanUnitStateCode.NoPath;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public CaravanNoPathState(CaravanUnitStateContext context, CaravanUnitStateFactory factory)
            : base(context, factory)
        {
            _pathService = context.PathService;
            _factory = factory;
            // The destination is chosen once, so a change to IsLoaded while in this state is not
            // seen here.
            _destination = Entity.IsLoaded ? context.HomeBaseBazaar : context.TradingPost;
        }

        protected override bool TryChangeStateOnTargetingTick(out ICaravanUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
                return true;

            // A null destination skips the subscription attempt, so this check never ends the
            // state.
            if (_destination != null
                && _pathService.TradingPostFlowFieldObserver.TrySubscribe(_destination, out TradingPostFlowField _, PathfindingMode.Boreal))
            {
                // The probe subscription is released right away; the moving state subscribes on
                // its own in its constructor.
                _pathService.TradingPostFlowFieldObserver.Unsubscribe(_destination);
                newState = _factory.GetActiveState();
                return true;
            }

            return false;
        }
    }
}
