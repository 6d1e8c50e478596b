/*
 * Waiting-to-resurrect state of the fortified warrior. The factory builds it only on a direct
 * request, never from GetInitialState. BaseWaitingToResurrectState supplies the behaviour; this
 * class adds the WaitingToResurrect code, no path and a zero direction.
 */
using UnityEngine;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.FortifiedWarriorBehaviour.States
{
    public class FortifiedWarriorWaitingToResurrectState : BaseWaitingToResurrectState<ICampUnit, IFortifiedWarriorState>, IFortifiedWarriorState
    {
        public FortifiedWarriorStateCode Code => FortifiedWarriorStateCode.WaitingToResurrect;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;
        
        public FortifiedWarriorWaitingToResurrectState(
            FortifiedWarriorStateContext context,
            FortifiedWarriorStateFactory fortifiedWarriorStateFactory)
            : base(context, fortifiedWarriorStateFactory)
        {
            
        }
    }
}
