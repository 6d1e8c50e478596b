/*
 * Waiting state for a berserk giga orx that deactivates berserk on the unit as soon as the state
 * is created. The return to life is left to the base, which switches to the factory's alive state,
 * approach or attack.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.GigaOrx;
using UnityEngine;

namespace Orx.Core.Domain.Units.BerserkGigaOrxBehavior.States
{
    public class BerserkGigaOrxWaitingToResurrectState : BaseWaitingToResurrectState<IBaseOrxUnit, IBerserkGigaOrxUnitState>,
        IBerserkGigaOrxUnitState
    {
        private GigaOrxUnit _entity;

        public BerserkGigaOrxUnitStateCode Code => BerserkGigaOrxUnitStateCode.WaitingToResurrect;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;


        public BerserkGigaOrxWaitingToResurrectState(BerserkGigaOrxUnitStateContext context, BerserkGigaOrxUnitStateFactory factory) : base(context, factory)
        {
            _entity = (GigaOrxUnit) context.Entity;
            _entity.DeactivateBerserk();
        }
    }
}
