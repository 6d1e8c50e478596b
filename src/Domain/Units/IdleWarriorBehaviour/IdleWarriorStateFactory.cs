/*
 * Builds the state objects for an idle camp warrior, giving each one the shared context and this
 * factory so a state can ask for its successor. GetInitialState picks dead or alive from the
 * unit's AliveState. Alive splits into stunned or active, and active becomes idle when the unit's
 * Cell equals its OrderedPosition and going home otherwise. Every getter returns a new instance
 * rather than a cached one.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.IdleWarriorBehaviour.States;


namespace Orx.Core.Domain.Units.IdleWarriorBehaviour
{
	public class IdleWarriorStateFactory :
		IBaseStunnedStateFactory<IIdleWarriorState>,
		IBaseAliveStateFactory<IIdleWarriorState>,
		IBaseDeadStateFactory<IIdleWarriorState>,
		IBaseNoPathStateFactory<IIdleWarriorState>,
		IBaseChasingSquadStateFactory<IIdleWarriorState>,
		IBaseChasingStateFactory<IIdleWarriorState>,
		IBaseActiveStateFactory<IIdleWarriorState>,
		IChasingSquadStateFactory<IIdleWarriorState>,
		IBaseWaitingToResurrectStateFactory<IIdleWarriorState>
	{
		private readonly IdleWarriorStateContext _context;

		public IdleWarriorStateFactory(IdleWarriorStateContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Entry point when the state machine starts: a unit whose AliveState is Dead starts in the
		/// dead state, and every other value goes through GetAliveState.
		/// </summary>
		public IState GetInitialState()
		{
			if ((_context.Entity.AliveState == Enums.AliveState.Dead))
			{
				return GetDeadState();
			}

			return GetAliveState();
		}

		public IIdleWarriorState GetAliveState()
		{
			if ((_context.Entity.IsStunned))
			{
				return GetStunnedState();
			}

			return GetActiveState();
		}

		public IIdleWarriorState GetActiveState()
		{
			return GetStateOnNoEnemy();
		}

		/// <summary>
		/// Example: a warrior standing on its ordered cell gets IdleWarriorIdleState, while one on
		/// any other cell gets IdleWarriorGoingHomeState.
		/// </summary>
		public IIdleWarriorState GetStateOnNoEnemy()
		{
			if (_context.Entity.Cell == _context.Entity.OrderedPosition)
			{
				return new IdleWarriorIdleState(_context, this);
			}

			return new IdleWarriorGoingHomeState(_context, this);
		}

		public IIdleWarriorState GetIdleState()
		{
			return new IdleWarriorIdleState(_context, this);
		}

		public IState GetGoingHomeState()
		{
			return new IdleWarriorGoingHomeState(_context, this);
		}

		public IIdleWarriorState GetStunnedState()
		{
			return new IdleWarriorStunnedState(_context, this);
		}

		public IIdleWarriorState GetWaitingToResurrectState()
		{
			return new IdleWarriorWaitingToResurrectState(_context, this);
		}

		public IIdleWarriorState GetDeadState()
		{
			return new IdleWarriorDeadState(_context, this);
		}

		public IIdleWarriorState GetNoPathState()
		{
			throw new NotImplementedException();
		}

		public IIdleWarriorState GetFightingState()
		{
			throw new NotImplementedException();
		}

		public IIdleWarriorState GetChasingTargetState()
		{
			throw new NotImplementedException();
		}

		public IIdleWarriorState GetChasingSquadState()
		{
			throw new NotImplementedException();
		}
	}
}
