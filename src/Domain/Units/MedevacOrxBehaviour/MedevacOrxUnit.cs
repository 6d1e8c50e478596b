/*
 * A medevac orx unit that heals through the injected heal service and reports each heal to its
 * unit events mediator. Doctor depends on SetEventsMediator having run first, because the mediator
 * field is assigned only there. Range checks compare the inherited Distance with HealFollowRange.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.Mediators;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;


namespace Orx.Core.Domain.Units.MedevacOrxBehaviour
{
	public sealed class MedevacOrxUnit : BaseOrxUnit,
										 IHealer, IHealSource
	{
		private readonly IHealService _healService;

		private IUnitEventsMediator _eventsMediator;

		public MedevacOrxUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks,
			FogService fogService, MissionMessenger missionMessenger, IGameDataManager gameDataManager,
			ITargetObserver targetObserver, RangeService rangeService, MissionStatisticService missionStatisticService,
			PathService pathService, ItemService itemService, IPerkService perkService,
			IDamageForwardService damageForwardService, ChainHitService chainHitService, IBuffFactory buffFactory,
			IBuffService buffService, RevealObserver revealObserver, DamageService damageService,
			TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
			IDeathObserver deathObserver, IHealService healService)
			: base(unitData, position, unitSquad, true, fogService, missionMessenger, rangeService, gameDataManager,
				targetObserver, missionStatisticService, itemService, perkService,
				damageForwardService, pathService, chainHitService, buffFactory, buffService, revealObserver,
				damageService, targetScanBlockFactory, tickObserver, deathObserver, clanPerks)
		{
			_healService = healService;
		}

		/// <summary>
		/// Runs the heal on the locked target through HealHelper, using this unit's bullet code. It
		/// then passes the resulting heal info and the target to the mediator's OnDoctor.
		/// </summary>
		public void Doctor(IHealTarget lockedTarget)
		{
			HealHelper.Heal<MedevacOrxUnit>(this, lockedTarget, _healService, Data.BulletCode, out var healInfo);
			_eventsMediator.OnDoctor(healInfo, lockedTarget);
		}

		public bool TargetIsInHealFollowRange()
		{
			// Inclusive bound: with Distance 3 and HealFollowRange 3 this returns true. The
			// healing and following states use it to decide whether a path is still needed.
			return (Distance <= HealFollowRange);
		}

		public override void SetEventsMediator(IBaseEntityEventsMediator mediator)
		{
			base.SetEventsMediator(mediator);

			// The base setup runs first. The cast throws InvalidCastException if the mediator is
			// not an IUnitEventsMediator.
			_eventsMediator = (IUnitEventsMediator)mediator;
		}
	}
}
