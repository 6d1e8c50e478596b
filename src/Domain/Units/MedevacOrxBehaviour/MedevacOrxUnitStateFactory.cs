/*
 * Creates medevac state objects from one shared context, giving each one this factory so states
 * can request transitions. GetActiveState is the hub: the alive, no-target and out-of-action-range
 * requests all route through it. As a result, the choice is recomputed each time from the unit's
 * current target, distance and target type.
 */
using Orx.Core.Domain.Units.MedevacOrxBehaviour.States;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.GameData.Enums;
using System;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour
{
	public class MedevacOrxUnitStateFactory :
		IBaseStunnedStateFactory<IMedevacOrxUnitState>,
		IBaseAliveStateFactory<IMedevacOrxUnitState>,
		IBaseWaitingToResurrectStateFactory<IMedevacOrxUnitState>,
		IBaseTargetActionStateFactory<IMedevacOrxUnitState>,
		IBaseActiveStateFactory<IMedevacOrxUnitState>
	{
		private readonly MedevacOrxUnitStateContext _context;

		public MedevacOrxUnitStateFactory(MedevacOrxUnitStateContext context)
		{
			_context = context;
		}

		public IMedevacOrxUnitState GetDeadState()
		{
			throw new NotImplementedException();
		}

		public IMedevacOrxUnitState GetWaitingToResurrectState()
		{
			return new MedevacOrxWaitingToResurrectState(_context, this);
		}

		public IMedevacOrxUnitState GetStunnedState()
		{
			return new MedevacOrxStunnedState(_context, this);
		}

		public IMedevacOrxUnitState GetFightingState()
		{
			return new MedevacOrxFightingState(_context, this);
		}

		public IMedevacOrxUnitState GetNoTargetState()
		{
			return GetActiveState();
		}

		public IMedevacOrxUnitState GetAliveState()
		{
			return GetActiveState();
		}

		/// <summary>
		/// Chasing wins when there is no target or Distance is beyond the AttackRange attribute;
		/// otherwise TargetType picks fighting, healing or following. Example: with AttackRange 5,
		/// Distance 6 gives chasing, while Distance 5 with a Heal target gives healing, because the
		/// comparison is strictly greater.
		/// </summary>
		public IMedevacOrxUnitState GetActiveState()
		{
			var attackRange = _context.AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
			if (_context.Entity.Target == null ||
			    _context.Entity.Distance > attackRange)
			{
				return GetChasingTargetState();
			}

			switch (_context.Entity.TargetType)
			{
				case TargetType.Attack:
				{
					return GetFightingState();
				}
				case TargetType.Heal:
				{
					return GetHealingState();
				}
				case TargetType.Follow:
				{
					return GetFollowState();
				}
				default:
				{
					// Any other target type stops state selection with NotSupportedException.
					throw new NotSupportedException(
						$"Target type {_context.Entity.TargetType} not supported");
				}
			}
		}

		/// <summary>
		/// Reached only through the Follow case in GetActiveState.
		/// </summary>
		private IMedevacOrxUnitState GetFollowState()
		{
			return new MedevacOrxFollowingTargetState(_context, this);
		}

		public IMedevacOrxUnitState GetChasingTargetState()
		{
			return new MedevacOrxChasingTargetState(_context, this);
		}

		public IMedevacOrxUnitState GetHealingState()
		{
			return new MedevacOrxHealingState(_context, this);
		}

		public IMedevacOrxUnitState GetOutOfActionRangeState()
		{
			return GetActiveState();
		}
	}
}
