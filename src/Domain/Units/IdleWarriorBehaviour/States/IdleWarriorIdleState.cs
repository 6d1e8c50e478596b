/*
 * Idle state of the idle warrior, standing on its ordered cell. After the base active checks pass,
 * its only own transition is back to going home when the unit is off that cell. Its own code does
 * not react to targets or time of day.
 */
using UnityEngine;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.IdleWarriorBehaviour.States
{
    public class IdleWarriorIdleState : BaseActiveState<ICampUnit, IIdleWarriorState>, IIdleWarriorState
    {
        public IdleWarriorStateCode Code => IdleWarriorStateCode.Idle;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        private readonly IdleWarriorStateContext _context;
        private readonly IdleWarriorStateFactory _factory;
        
        public IdleWarriorIdleState(
            IdleWarriorStateContext context,
            IdleWarriorStateFactory factory)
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

            // Returns false after requesting the change, just as when the base checks fail. True
            // is returned only when the unit remains idle on its cell.
            if (Entity.Cell != Entity.OrderedPosition)
            {
                _context.StateBlock.ChangeState(_factory.GetGoingHomeState());

                return false;
            }

            return true;
        }
    }
}
