/*
 * Medevac fighting state built on BaseFightingState; it stands still with no path. On a targeting
 * tick, if the base does not change state and the current target is a heal target, it switches to
 * healing.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxFightingState : BaseFightingState<IBaseOrxUnit, IMedevacOrxUnitState>, IMedevacOrxUnitState
	{
		private readonly MedevacOrxUnitStateFactory _factory;

		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.Fighting;

		public bool HasPath => false;

		public Vector3 Direction => Vector3.zero;

		public MedevacOrxFightingState(MedevacOrxUnitStateContext context, MedevacOrxUnitStateFactory factory) : base(context, factory)
		{
			_factory = factory;
		}

		protected override bool TryChangeStateOnTargetingTick(out IMedevacOrxUnitState newState)
		{
			if (base.TryChangeStateOnTargetingTick(out newState))
			{
				return true;
			}

			// Both conditions are needed: a null target with a leftover Heal type does not leave
			// this state here.
			if ((Entity.Target != null) && (Entity.TargetType == TargetType.Heal))
			{
				newState = _factory.GetHealingState();
				return true;
			}

			return false;
		}
	}
}
