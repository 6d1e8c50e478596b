/*
 * Stunned state for the Trojan orx unit: it reports the Stunned code, no path and a zero direction
 * so the unit does not move. The remaining behaviour comes from BaseStunnedState.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DefaultOrx;
using UnityEngine;


namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
	public class TrojanOrxStunnedState : BaseStunnedState<IBaseOrxUnit, ITrojanOrxUnitState>, ITrojanOrxUnitState
	{
		public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.Stunned;

		public bool HasPath => false;

		public Vector3 Direction => Vector3.zero;

		public TrojanOrxStunnedState(TrojanOrxUnitStateContext context, TrojanOrxUnitStateFactory factory) : base(context, factory)
		{
		}
	}
}
