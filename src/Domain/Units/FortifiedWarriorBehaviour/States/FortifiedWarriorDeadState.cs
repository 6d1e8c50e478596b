/*
 * Dead state of the fortified warrior. BaseDeadState supplies all behaviour; this class only
 * reports the Dead code, no path and a zero direction to anything reading the state.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorDeadState : BaseDeadState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Dead;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        public FortifiedWarriorDeadState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
            
        }
    }
}
