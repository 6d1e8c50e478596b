/*
 * Waiting-to-resurrect state for the Trojan orx unit: it reports its code, has no path and a zero
 * direction. All other behaviour comes from BaseWaitingToResurrectState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using UnityEngine;


namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
	public class TrojanOrxWaitingToResurrectState : BaseWaitingToResurrectState<IBaseOrxUnit, ITrojanOrxUnitState>, ITrojanOrxUnitState
	{
		public bool HasPath => false;

		public Vector3 Direction => Vector3.zero;

		public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.WaitingToResurrect;

		public TrojanOrxWaitingToResurrectState(TrojanOrxUnitStateContext context, TrojanOrxUnitStateFactory factory) : base(context, factory)
		{
		}
	}
}
