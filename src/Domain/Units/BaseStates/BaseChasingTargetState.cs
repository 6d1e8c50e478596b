/*
 * Moves a unit toward its single target along a per-target flow field and decides when it should
 * fight, drop back when the target is gone, or give up for lack of a path. The constructor
 * subscribes to the field of the entity's target and samples a first direction. Each targeting
 * tick re-checks the transitions, switching subscriptions if the target changed, then samples the
 * field at the entity's current cell. Each update tracks whether the unit has moved and asks the
 * mission to dispose of one stuck too long. Dispose releases the subscription.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using UnityEngine;
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseChasingTargetState<TEntity, TState> :
        BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IPathTarget, IMovingEntity, IEntityWithTarget, IUnit where TState : class, IState
    {
        private readonly IBaseChasingTargetStateFactory<TState> _factory;
        private readonly PathService _pathService;
        private readonly MissionMessenger _missionMessenger;
        private readonly PathfindingMode _pathfindingMode;
        /// <summary>
        /// Flow field for the current target. It stays null until a subscription succeeds and is
        /// released in Dispose.
        /// </summary>
        private TargetFlowField _path;
        private FlowFieldDirection _direction;

        /// <summary>
        /// Together with _stackCounterSec, this position detects a unit that keeps standing near
        /// the same spot.
        /// </summary>
        private UnityEngine.Vector2 _currentPosition;
        private float _stackCounterSec;

        public bool HasPath => true;
        public UnityEngine.Vector3 Direction => _direction.MapDirection;

        protected BaseChasingTargetState(IBaseChasingStateContext<TEntity> context, IBaseChasingTargetStateFactory<TState> factory)
            : base(context, factory)
        {
            _factory = factory;

            _pathService = context.PathService;
            _missionMessenger = context.MissionMessenger;
            _pathfindingMode = context.PathfindingMode;

            var isPath = TryUpdatePath();
            if (isPath)
            {
                UpdateDirection();
            }
            else
            {
                // Without a field the direction is zero and marked as moving out of the field, so
                // Direction still returns a value.
                _direction = new FlowFieldDirection(UnityEngine.Vector2.zero, FlowFieldPosition.MovingOutOfField);
            }
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // Losing the target ends the chase. The check comes before the path update, which
            // reads Entity.Target.Id.
            if (Entity.Target == null)
            {
                newState = _factory.GetNoTargetState();
                return true;
            }

            // Only attack-type targets switch to fighting when in range. Other target types keep
            // following the path.
            if (Entity.TargetType == TargetType.Attack)
            {
                if (Entity.HasTargetInAttackRange())
                {
                    newState = _factory.GetFightingState();
                    return true;
                }
            }

            // This resubscribes if the target's Id changed. A missing or empty field means the
            // target cannot be reached.
            var isPath = TryUpdatePath();
            if (!isPath || _path.IsEmpty)
            {
                newState = _factory.GetNoPathState();
                return true;
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();

            // Samples the field at the cell the entity now occupies, so Direction follows the unit
            // as it moves.
            UpdateDirection();
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);

            // Time is counted in game-scaled seconds; for example, gameSpeed 1.5 and deltaTime 0.2
            // add 0.3. Past Constants.StackTimeSec without moving away, a dispose request goes out
            // on each further update.
            if (_currentPosition.IsNear(Entity.Position))
            {
                _stackCounterSec += gameSpeed * deltaTime;
                if (_stackCounterSec > Constants.StackTimeSec)
                {
                    _missionMessenger.Invoke(new RequestDisposeOnErrorEventArgs(Entity));
                }
            }
            else
            {
                _currentPosition = Entity.Position;
                _stackCounterSec = 0;
            }
        }

        /// <summary>
        /// Subscribes on first use, or swaps the subscription when the target's Id differs from the
        /// one the field was built for. It returns whether a field is held.
        /// </summary>
        private bool TryUpdatePath()
        {
            if (_path == null)
            {
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, _pathfindingMode);
            }
            else if (_path.Target.Id != Entity.Target.Id)
            {
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _path, _pathfindingMode);
            }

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
                _pathService.TargetFlowFieldObserver.Unsubscribe(_path.Target);
                _path = null;
            }
        }
    }
}
