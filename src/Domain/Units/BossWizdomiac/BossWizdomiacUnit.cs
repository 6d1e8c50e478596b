/*
 * Implements a regular boss that reserves the location of a unit it spawns. The reservation is
 * released when that unit dies. Its preparing corner avoids cells taken by its spawned units.
 * CanStartDay holds the day back only while the boss is alive, casting and not disposing. The hide
 * and unhide hooks are overridden with empty bodies.
 */
using Orx.Core.Common;
using System.Linq;
using UnityEngine;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Environments;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Factories;
using System.Collections.Generic;
using System;

namespace Orx.Core.Domain.Units.BossWizdomiac

{
    public sealed class BossWizdomiacUnit : BaseRegularBoss
    {
        public BossWizdomiacUnit(
            IUnitData unitData,
            Vector2 position,
            IUnitSquad unitSquad,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            ITargetObserver targetObserver,
            MissionStatisticService missionStatisticService,
            BossService bossService,
            OrxService orxService,
            ReserveLocationService reserveLocationService,
            FogService fogService,
            ItemService itemService,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IBuffService buffService,
            IBuffFactory buffFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver)
            : base(unitData, position, unitSquad, missionMessenger, gameDataManager, targetObserver, missionStatisticService, reserveLocationService, fogService, bossService, itemService, perkService, damageForwardService, chainHitService, buffService, buffFactory, orxService, tickObserver, deathObserver)
        {
        }

        protected override void BossUnitsSpawned(IOrxUnit[] units)
        {
            base.BossUnitsSpawned(units);
            // Only the location of units[0] is reserved, so the array needs at least one element.
            Context.ReserveLocationService.ReserveLocation(units[0].Location, false);
        }

        protected override void SpawnedUnitOnDestroy(object sender, System.EventArgs e)
        {
            base.SpawnedUnitOnDestroy(sender, e);
            // A destroyed unit releases its reserved location only if its AliveState is Dead.
            if (sender is IUnit unit && unit.AliveState == Enums.AliveState.Dead)
            {
                Context.ReserveLocationService.ReleaseLocation(unit.Location);
            }
        }

        public override Corner GetPreparingCorner()
        {
            // The current locations of the spawned units are collected into a set and passed as
            // excluded points, so the preparing position avoids them.
            var excludedPoints = new HashSet<Point>(SpawnedUnits.Select(x => x.Location));
            return Context.BossService.GetFreePositionOnEvenSizeBoss(excludedPoints);
        }

        public override bool CanStartDay()
        {
            // The rule is the same as Trixturgh's: the day is held back only while the boss is
            // alive, casting and not disposing.
            return IsDisposing
                || CurrentState.Code != RegularBossStateCode.Casting
                || AliveState == Enums.AliveState.Dead;
        }
        /// <summary>
        /// Neither override calls the base implementation, so hiding and unhiding run no logic for
        /// this boss.
        /// </summary>
        protected override void Hided()
        {
        }

        protected override void UnHided()
        {
        }
    }
}
