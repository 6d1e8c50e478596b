/*
 * Waiting-to-resurrect state for the medevac unit: it reports its code, has no path and a zero
 * direction. All other behaviour comes from BaseWaitingToResurrectState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxWaitingToResurrectState :
		BaseWaitingToResurrectState<IBaseOrxUnit, IMedevacOrxUnitState>,
		IMedevacOrxUnitState
	{
		public bool HasPath => false;

		public Vector3 Direction => Vector3.zero;

		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.WaitingToResurrect;

		public MedevacOrxWaitingToResurrectState(MedevacOrxUnitStateContext context, MedevacOrxUnitStateFactory factory)
			: base(context, factory)
		{
		}
	}
}
