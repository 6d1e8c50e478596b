/*
 * Medevac state for closing in on a target: it always reports a path and steers straight at the
 * target. Once the unit has a target in attack range, it hands back to the factory's active-state
 * choice.
 */
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour.States
{
	public class MedevacOrxChasingTargetState : BaseActiveState<MedevacOrxUnit, IMedevacOrxUnitState>, IMedevacOrxUnitState
	{
		private readonly MedevacOrxUnitStateFactory _factory;

		public bool HasPath => true;

		public Vector3 Direction => GetMoveDirection();

		public MedevacOrxUnitStateCode Code => MedevacOrxUnitStateCode.ChasingTarget;

		public MedevacOrxChasingTargetState(MedevacOrxUnitStateContext context,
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

			if (Entity.HasTargetInAttackRange())
			{
				newState = _factory.GetActiveState();
				return true;
			}

			return false;
		}

		private Vector3 GetMoveDirection()
		{
			// With no target, the aim point falls back to Vector2.zero, so the direction points
			// toward the map origin. The result is converted to map space after normalising.
			var targetPosition = Entity.Target?.AimPosition ?? Vector2.zero;
			var direction = (targetPosition - Entity.Position).normalized;
			return MapHelper.ConvertToMapDirection(direction);
		}
	}
}
