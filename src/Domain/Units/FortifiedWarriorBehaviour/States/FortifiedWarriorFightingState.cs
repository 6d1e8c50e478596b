/*
 * Fighting state of the fortified warrior, which the factory builds when the target is in attack
 * range. Combat logic lives in BaseFightingState; this class only supplies the Fighting code, no
 * path and a zero direction.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorFightingState : BaseFightingState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.Fighting;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        public FortifiedWarriorFightingState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory factory)
            : base(context, factory)
        {
        }
    }
}
