/*
 * Moves a unit toward an enemy squad along a shared squad flow field and decides when it should
 * fight, chase a single target, fall back when no enemy is left, or give up for lack of a path.
 * The constructor subscribes to the flow field of the entity's target squad and samples a first
 * direction. Each targeting tick re-checks the transitions, subscribing again if the target squad
 * changed, and then samples the field at the entity's current cell. Each update tracks whether the
 * unit has moved; standing near one spot too long asks the mission to dispose of it. Dispose
 * releases the subscription.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseChasingSquadState<TEntity, TState> :
        BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IPathTarget, IMovingEntity, IEntityWithTarget, IUnit where TState : class, IState
    {
        private readonly IBaseChasingSquadStateFactory<TState> _factory;
        private readonly PathService _pathService;
        private readonly MissionMessenger _missionMessenger;
        private readonly PathfindingMode _pathfindingMode;
        /// <summary>
        /// Flow field for the current target squad. It stays null until a subscription succeeds and
        /// is released in Dispose.
        /// </summary>
        private SquadFlowField _path;
        private FlowFieldDirection _direction;

        /// <summary>
        /// Last position the unit was seen moving away from. Together with _stackCounterSec it
        /// detects a unit stuck in place.
        /// </summary>
        private UnityEngine.Vector2 _currentPosition;
        private float _stackCounterSec;

        public bool HasPath => true;
        public UnityEngine.Vector3 Direction => _direction.MapDirection;

        protected BaseChasingSquadState(IBaseChasingStateContext<TEntity> context, IBaseChasingSquadStateFactory<TState> factory)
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

            _currentPosition = Entity.Position;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // A single target takes priority over the squad: in attack range the unit fights,
            // otherwise it chases that target.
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

            if (Entity.TargetSquad == null)
            {
                newState = _factory.GetStateOnNoEnemy();
                return true;
            }

            // This resubscribes if the target squad changed. A missing or empty field means the
            // squad cannot be reached.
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
            // from cell to cell.
            UpdateDirection();
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);

            // Time is counted in game-scaled seconds; for example, gameSpeed 2 and deltaTime 0.5
            // add 1 per update. Once the counter passes Constants.StackTimeSec without the unit
            // moving away, a dispose request is sent on each further update while it stays put.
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
        /// Subscribes on first use, or swaps the subscription when the target squad's Id differs
        /// from the squad the field was built for. It returns whether a field is held. It reads
        /// Entity.TargetSquad, which the targeting tick checks for null before calling it.
        /// </summary>
        private bool TryUpdatePath()
        {
            if (_path == null)
            {
                _pathService.SquadFlowFieldObserver.TrySubscribe(Entity.TargetSquad, out _path, _pathfindingMode);
            }
            else if (_path.Squad.Id != Entity.TargetSquad.Id)
            {
                _pathService.SquadFlowFieldObserver.Unsubscribe(_path.Squad);
                _pathService.SquadFlowFieldObserver.TrySubscribe(Entity.TargetSquad, out _path, _pathfindingMode);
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
                _pathService.SquadFlowFieldObserver.Unsubscribe(_path.Squad);
                _path = null;
            }
        }
    }
}
