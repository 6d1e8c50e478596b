/*
 * Stunned state for the medevac unit: it reports the Stunned code, no path and a zero direction so
 * the unit does not move. The rest of its behaviour comes from BaseStunnedState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxStunnedState : BaseStunnedState<IBaseOrxUnit, IMedevacOrxUnitState>, IMedevacOrxUnitState
	{
		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.Stunned;

		public bool HasPath => false;

		public Vector3 Direction => Vector3.zero;

		public MedevacOrxStunnedState(MedevacOrxUnitStateContext context, MedevacOrxUnitStateFactory factory) :
			base(context, factory)
		{
		}
	}
}
