/*
 * Medevac healing state built on BaseHealingState; it needs a path only while a target exists
 * beyond heal-follow range. If the base does not change state and the target has become an Attack
 * target, it switches to fighting.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Interfaces;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxHealingState : BaseHealingState<MedevacOrxUnit, IMedevacOrxUnitState>, IMedevacOrxUnitState
	{
		private readonly MedevacOrxUnitStateFactory _factory;

		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.Healing;

		public bool HasPath => ((Entity.Target != null) && !Entity.TargetIsInHealFollowRange());

		/// <summary>
		/// Normalises before the map conversion and assumes Target is non-null whenever it is read.
		/// </summary>
		public Vector3 Direction =>
			MapHelper.ConvertToMapDirection((Entity.Target.AimPosition - Entity.Position).normalized);

		public MedevacOrxHealingState(MedevacOrxUnitStateContext context, MedevacOrxUnitStateFactory factory)
			: base(context, factory)
		{
			_factory = factory;
		}

		protected override bool TryChangeStateOnTargetingTick(out IMedevacOrxUnitState newState)
		{
			if (base.TryChangeStateOnTargetingTick(out newState))
			{
				return true;
			}

			if ((Entity.Target != null) && (Entity.TargetType == TargetType.Attack))
			{
				newState = _factory.GetFightingState();
				return true;
			}

			return false;
		}
	}
}
