/*
 * Night-time state of the fortified warrior, waiting on its ordered cell without a target. It
 * mirrors the idle state with the night test inverted. Leaving the cell triggers going home, and a
 * target or the end of night re-runs the factory's full decision.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorPreparingState : BaseAliveState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Preparing;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        private readonly FortifiedWarriorStateContext _context;
        private readonly FortifiedWarriorStateFactory _factory;

        public FortifiedWarriorPreparingState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
            _context = context;
            _factory = factory;
        }
        
        protected override bool TryChangeState(float gameSpeed, float deltaTime)
        {
            if (!base.TryChangeState(gameSpeed, deltaTime))
            {
                return false;
            }
            
            if (Entity.Cell != Entity.OrderedPosition)
            {
                _context.StateBlock.ChangeState(_factory.GetGoingHomeState());
                
                return false;
            }
            
            // Example: at dawn with no target, GetInitialState falls through to the idle state.
            // With a target inside aggro range it picks aiming or fighting instead. True means the
            // unit stays preparing.
            var haveTargetOrNotNight = _context.Entity.Target != null ||
                                       !_context.DayNightService.IsNight;
            if (haveTargetOrNotNight)
            {
                _context.StateBlock.ChangeState(_factory.GetInitialState());

                return false;
            }
            
            return true;
        }
    }
}
