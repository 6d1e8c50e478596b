/*
 * Holds a unit that has no route, probing for a way out on each targeting tick and requesting its
 * own disposal after a set time. After the base alive checks, it moves to fighting if an attack
 * target is already in range. Otherwise it moves to chasing the target or the squad once a flow
 * field for it can be subscribed. OnUpdate keeps a scaled-time counter and raises a
 * dispose-on-error request through the mission messenger when it runs out.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseNoPathState<TEntity, TState> : BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IEntityWithTarget, IEntityWithLocation, IUnit
        where TState : class, IState
    {
        private readonly IBaseNoPathStateFactory<TState> _factory;
        private readonly PathService _pathService;
        private readonly MissionMessenger _missionMessenger;
        private readonly PathfindingMode _pathfindingMode;
        private float _timeInNoPathSec;

        protected BaseNoPathState(IBaseChasingStateContext<TEntity> context, IBaseNoPathStateFactory<TState> factory) : base(context, factory)
        {
            _factory = factory;
            _pathService = context.PathService;
            _missionMessenger = context.MissionMessenger;
            _pathfindingMode = context.PathfindingMode;
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            if (Entity.Target != null && Entity.TargetType == TargetType.Attack)
            {
                if (Entity.HasTargetInAttackRange())
                {
                    newState = _factory.GetFightingState();
                    return true;
                }
            }
            
            if (Entity.Target != null)
            {
                // The subscription only probes that a flow field can be had and is released
                // straight away, so this state keeps no subscription and needs nothing in Dispose.
                if (_pathService.TargetFlowFieldObserver.TrySubscribe(Entity.Target, out _, _pathfindingMode))
                {
                    _pathService.TargetFlowFieldObserver.Unsubscribe(Entity.Target);
                    
                    newState = _factory.GetChasingTargetState();
                    return true;
                }
            }
            
            if (Entity.TargetSquad != null)
            {
                if (_pathService.SquadFlowFieldObserver.TrySubscribe(Entity.TargetSquad, out _, _pathfindingMode))
                {
                    _pathService.SquadFlowFieldObserver.Unsubscribe(Entity.TargetSquad);
                    
                    newState = _factory.GetChasingSquadState();
                    return true;
                }
            }

            return false;
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);

            // Counts scaled time: with gameSpeed 2 and deltaTime 0.5, each update adds 1, so the
            // request fires on the 21st update. The counter is not reset, so the request is raised
            // again on each later update while this state lasts.
            _timeInNoPathSec += deltaTime * gameSpeed;

            if (_timeInNoPathSec > 20)
            {
                _missionMessenger.Invoke(
                    new RequestDisposeOnErrorEventArgs(Entity));
            }
        }
    }
}
