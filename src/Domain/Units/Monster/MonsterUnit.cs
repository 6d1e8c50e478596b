/*
 * A monster camp unit that an attack wonder can target, driven by a state block created in the
 * constructor. Game ticks reach the state block through the overridden hooks, each running the
 * base hook first: Updated feeds OnTick, targeting ticks feed OnTargetingTick, and damaging ticks
 * feed OnDamagingTick. A fog block tracks fog for the unit's location, and a stateless collider
 * block switches the obstacle collider on restore and destroy. Contracts are handed to the wonder,
 * contract priority moves the unit into and out of the target observer's contract targets, and
 * disposal removes the unit from that observer.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Blocks.ColliderBlocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;


namespace Orx.Core.Domain.Units.Monster
{
	public class MonsterUnit : BaseCampUnit, ICampUnit, IAttackWonderTarget
	{
		private readonly WonderTargetObserver _wonderTargetObserver;
		private readonly IAttackWonder _wonder;
		private readonly ITargetObserver _targetObserver;
		private readonly IUnitStateBlock _stateBlock;
		private readonly FogBlock _fogBlock;
		private readonly StatelessColliderBlock _colliderBlock;

		public IState CurrentState => _stateBlock.CurrentState;

		public event EventHandler<StateChangedEventArgs> OnStateChanged;

		public WonderType WonderType => WonderType.Monster;

		public IAttackWonder AttackWonder => _wonder;

		public override bool IsInvisible => false;

		public override bool IsRevealed => throw new NotImplementedException();

		public override bool IsFogged => _fogBlock.IsFogged;

		public MonsterUnit(IUnitData unitData, Cell position, Cell orderedPosition, IUnitSquad unitSquad,
			bool canRestore, ICamp camp, IAttackWonder wonder, MissionMessenger missionMessenger,
			IGameDataManager gameDataManager, ITargetObserver targetObserver,
			MissionStatisticService missionStatisticService,
			ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService,
			ChainHitService chainHitService, IBuffFactory buffFactory, PathService pathService,
			IDayNightService dayNightService, IBuffService buffService, DamageService damageService,
			FogService fogService, WonderTargetObserver wonderTargetObserver, TargetScanBlockFactory targetScanBlockFactory,
			ITickObserver tickObserver, IDeathObserver deathObserver)
			: base(unitData, position, orderedPosition, camp, unitSquad, canRestore, false, missionMessenger,
				gameDataManager,
				targetObserver, missionStatisticService, itemService, perkService, damageForwardService,
				chainHitService, buffFactory, buffService, damageService, targetScanBlockFactory, tickObserver, deathObserver)
		{
			_wonderTargetObserver = wonderTargetObserver;
			_targetObserver = targetObserver;
			_wonder = wonder;

			// Created after the base constructor so the inherited AttributeBlock is ready. The
			// subscription re-raises every state change as this unit's OnStateChanged.
			_stateBlock = StateBlockFactory.Create(this, AttributeBlock, missionMessenger, targetObserver, pathService,
				dayNightService);
			_stateBlock.OnStateChanged += StateBlockOnStateChanged;

			// Starts from the current Location, and LocationChanged keeps it updated afterwards.
			_fogBlock = new FogBlock(fogService, missionMessenger, Location, null);

			// SetIsObstacleColliderActive is handed over as the collider block's switch. The
			// unit's collider then starts from the block's initial ObstacleColliderIsActive value.
			_colliderBlock = new StatelessColliderBlock(SetIsObstacleColliderActive, true);
			InitObstacleColliderIsActive(_colliderBlock.ObstacleColliderIsActive);
		}

		public override void StartContract(IContract contract)
		{
			_wonder.SetContract(contract);
		}

		public override void ActivateContractPriority()
		{
			base.ActivateContractPriority();

			// Base priority handling runs first, then the unit is moved into the observer's
			// contract targets. DeactivateContractPriority undoes this in the same order.
			_targetObserver.MoveToContractTargets(this);
		}

		public override void DeactivateContractPriority()
		{
			base.DeactivateContractPriority();

			_targetObserver.MoveFromContractTargets(this);
		}

		public bool TryGetMoveMapDirection(out Vector3 direction)
		{
			return _stateBlock.TryGetMoveMapDirection(out direction);
		}

		public override void Reveal()
		{
			throw new NotImplementedException();
		}

		public override void CancelReveal()
		{
			throw new NotImplementedException();
		}

		protected override void Updated(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
		{
			base.Updated(gameSpeed, deltaTime, context, transactionsQueue);

			_stateBlock.OnTick(gameSpeed, deltaTime, context, transactionsQueue);
		}

		protected override void OnUnitTargetingTicking(float gameSpeed, float deltaTime)
		{
			base.OnUnitTargetingTicking(gameSpeed, deltaTime);

			_stateBlock.OnTargetingTick();

		}

		protected override void OnUnitDamagingTicking(float gameSpeed, float deltaTime)
		{
			base.OnUnitDamagingTicking(gameSpeed, deltaTime);

			_stateBlock.OnDamagingTick(gameSpeed, deltaTime);
		}

		private void StateBlockOnStateChanged(object sender, StateChangedEventArgs e)
		{
			// Re-raised with this unit as sender, so subscribers see the unit rather than the
			// state block. With no subscribers, nothing happens.
			OnStateChanged?.Invoke(this, e);
		}

		public override event Action<bool> OnIsFoggedChanged
		{
			// Handlers are attached directly to the fog block, which raises the event; the unit
			// itself never does.
			add => _fogBlock.OnIsFoggedChanged += value;
			remove => _fogBlock.OnIsFoggedChanged -= value;
		}

		public override void LocationChanged(Point location)
		{
			base.LocationChanged(location);

			// Base handling runs first, then the fog block receives the same location.
			_fogBlock.LocationChanged(location);
		}

		protected override void Restored()
		{
			base.Restored();

			_colliderBlock.OnRestored();
		}

		protected override void Destroyed()
		{
			base.Destroyed();

			_colliderBlock.OnDestroyed();
		}

		protected override void Disposed()
		{
			base.Disposed();

			// After the base disposal, the fog block is disposed and the unit is deleted as a
			// target from the target observer.
			_fogBlock.Dispose();
			_targetObserver.DeleteTarget(this);
		}
	}
}
