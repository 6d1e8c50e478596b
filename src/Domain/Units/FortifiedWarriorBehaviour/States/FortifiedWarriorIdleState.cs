/*
 * Idle state of the fortified warrior, standing on its ordered cell by day with no target. Once
 * the base active checks pass, it switches to going home when the unit has left its cell. It
 * re-runs the factory's full decision once a target appears or night falls.
 */
using UnityEngine;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorIdleState : BaseActiveState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Idle;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        private readonly FortifiedWarriorStateContext _context;
        private readonly FortifiedWarriorStateFactory _factory;
        
        public FortifiedWarriorIdleState(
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
            
            // GetInitialState repeats every check, so a target may lead to fighting or aiming and
            // night may lead to preparing. True is returned only when the unit stays idle.
            var haveTargetOrNight = _context.Entity.Target != null ||
                                    _context.DayNightService.IsNight;
            if (haveTargetOrNight)
            {
                _context.StateBlock.ChangeState(_factory.GetInitialState());

                return false;
            }
            
            return true;
        }
    }
}
