/*
 * Stunned state of the fortified warrior, which the factory picks whenever the living unit is
 * stunned, before any position or target check. BaseStunnedState holds the logic; this class adds
 * the Stunned code, no path and a zero direction.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorStunnedState : BaseStunnedState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Stunned;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        public FortifiedWarriorStunnedState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
        }
    }
}
