/*
 * Moves an orx along a cell flow field toward Constants.DefaultOrxTargetLocation while it has no
 * target or squad to chase. The constructor subscribes once to that field and takes a first
 * direction for the entity's cell. Each targeting tick then either leaves for fighting, chasing or
 * the no-path state, or refreshes Direction from the held field. Dispose releases the single
 * subscription.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using UnityEngine;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseOrxApproachingState<TEntity, TState> : BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IPathTarget, IMovingEntity, IEntityWithTarget, IUnit
        where TState : class, IState
    {
        private readonly IBaseOrxApproachingStateFactory<TState> _factory;
        private readonly PathService _pathService;
        private CellFlowField _path;
        private FlowFieldDirection _direction;

        public bool HasPath => true;
        public Vector3 Direction => _direction.MapDirection;

        protected BaseOrxApproachingState(IBaseChasingStateContext<TEntity> context, IBaseOrxApproachingStateFactory<TState> factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;

            var hasPath = TryUpdatePath();
            if (hasPath)
            {
                UpdateDirection();
            }
            else
            {
                // Without a field the unit gets a zero vector flagged as moving out of the field
                // until a targeting tick either obtains one or sends it to the no-path state.
                _direction = new FlowFieldDirection(Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if (Entity.Target != null)
            {
                if (Entity.HasTargetInAttackRange())
                {
                    newState = _factory.GetFightingState();
                    return true;
                }
                else
                {
                    newState = _factory.GetChasingTargetState();
                    return true;
                }
            }

            if (Entity.TargetSquad != null)
            {
                newState = _factory.GetChasingSquadState();
                return true;
            }

            // A target sends the unit to fighting or chasing whatever its range, so the path only
            // matters when there is no target and no squad. An empty field counts as no path even
            // though its subscription is held.
            if (!TryUpdatePath() || _path.IsEmpty)
            {
                newState = _factory.GetNoPathState();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();
            // Reached only when no change was returned, which requires a non-null _path, so
            // UpdateDirection never sees a null field here.
            UpdateDirection();
        }

        private bool TryUpdatePath()
        {
            // Subscribes only while no field is held, so a failed subscribe is retried on each
            // tick and a held field is reused; success means the out value is non-null.
            if (_path == null)
                _pathService.CellFlowFieldObserver.TrySubscribe(Constants.DefaultOrxTargetLocation, out _path,
                    PathfindingMode.ApproachingOrx);

            return _path != null;
        }

        private void UpdateDirection()
        {
            _direction = _path.GetMapVector(Entity.Cell);
        }

        public override void Dispose()
        {
            base.Dispose();

            if (_path != null)
            {
                _pathService.CellFlowFieldObserver.Unsubscribe(Constants.DefaultOrxTargetLocation);
                _path = null;
            }
        }
    }
}
