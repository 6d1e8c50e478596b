/*
 * Medevac state for following a target. It keeps a path only while the unit has a target squad and
 * is outside heal-follow range. It falls back to the factory's active-state choice once the target
 * is gone or is no longer of the Follow type.
 */
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxFollowingTargetState : BaseActiveState<MedevacOrxUnit, IMedevacOrxUnitState>,
												  IMedevacOrxUnitState
	{
		private readonly MedevacOrxUnitStateFactory _factory;

		public bool HasPath => ((Entity.TargetSquad != null) && !Entity.TargetIsInHealFollowRange());

		/// <summary>
		/// Reads Target without a null check, so it assumes a target is set. The direction is
		/// converted to map space before normalising.
		/// </summary>
		public Vector3 Direction =>
			MapHelper.ConvertToMapDirection(Entity.Target.AimPosition - Entity.Position).normalized;

		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.FollowTarget;

		public MedevacOrxFollowingTargetState(MedevacOrxUnitStateContext context,
											  MedevacOrxUnitStateFactory factory) : base(context, factory)
		{
			_factory = factory;
		}

		protected override bool TryChangeStateOnTargetingTick(out IMedevacOrxUnitState newState)
		{
			if (base.TryChangeStateOnTargetingTick(out newState))
			{
				return true;
			}

			if ((Entity.Target == null) || (Entity.TargetType != TargetType.Follow))
			{
				newState = _factory.GetActiveState();
				return true;
			}

			return false;
		}
	}
}
