/*
 * Idle state for a warrior standing at its ordered position, reporting no path and a zero
 * direction. The base class moves it into combat when an enemy appears.
 */
using Orx.Core.Domain.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorIdleState : BaseDefaultWarriorNoTargetActiveState, IDefaultWarriorState
    {
        private readonly DefaultWarriorStateContext _context;
        private readonly DefaultWarriorStateFactory _factory;


        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.Idle;


        public DefaultWarriorIdleState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
            _context = context;
            _factory = factory;
        }


        protected override bool TryChangeState(float gameSpeed, float deltaTime)
        {
            // The idle check runs only if the base allows a change.
            if (!base.TryChangeState(gameSpeed, deltaTime))
            {
                return false;
            }

            // If the unit is no longer on its ordered position, the state switches straight to
            // going home. It then returns false, exactly as when the base declines.
            if (Entity.Cell != Entity.OrderedPosition)
            {
                _context.StateBlock.ChangeState(_factory.GetGoingHomeState());
                return false;
            }

            return true;
        }
    }
}
