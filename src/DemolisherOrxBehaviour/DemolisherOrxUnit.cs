/*
 * An orc unit that can end its own life and, when destroyed, asks the damage service for a hit at
 * its own aim position. Suicide calls the base Kill with false. The Destroyed override runs the
 * base teardown first and only then calls DamageService.Hit, so the hit comes after the unit's own
 * destruction handling.
 */
using Orx.Core.Common;
using Orx.Core.Domain;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace Orx.Core.DemolisherOrxBehaviour
{
    public sealed class DemolisherOrxUnit : BaseOrxUnit
    {
        /// <summary>
        /// Kept as a separate reference because the base class also receives the service, but
        /// Destroyed here needs it to call Hit.
        /// </summary>
        private readonly DamageService _damageService;

        public DemolisherOrxUnit(
            IUnitData unitData,
            Vector2 position,
            IUnitSquad unitSquad,
            List<Perk> clanPerks,
            FogService fogService,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            RangeService rangeService,
            MissionStatisticService missionStatisticService,
            PathService pathService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            RevealObserver revealObserver,
            DamageService damageService,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver)
            : base(unitData, position, unitSquad, true, fogService, missionMessenger, rangeService, gameDataManager, targetObserver, missionStatisticService, itemService, perkService, damageForwardService, pathService, chainHitService, buffFactory, buffService, revealObserver, damageService, targetScanBlockFactory, tickObserver, deathObserver, clanPerks)
        {
            _damageService = damageService;
        }

        /// <summary>
        /// Called by the chasing state once the target is closer than the attack range.
        /// </summary>
        public void Suicide() => Kill(false);

        protected override void Destroyed()
        {
            base.Destroyed();
            // The damage info names this unit as its source and carries a float of 0.
            var info = new DamageInfo<BaseDamageSourceUnit>(this, 0f);
            // The hit is placed at AimPosition, and null is passed as the third argument.
            _damageService.Hit(this.AimPosition, info, null);
        }
    }
}
