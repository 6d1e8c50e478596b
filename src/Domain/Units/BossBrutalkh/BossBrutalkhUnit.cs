/*
 * Implements a boss that, when a cast completes, kills every player target standing on a chosen
 * set of cells and spawns units on those cells if no target was hit. The casting state picks the
 * cells and passes them in through UpdateTarget. It raises the attack animation through
 * StartAttack, then calls Cast with the same set. CanStartDay lets the day begin unless the boss
 * is alive and still in its casting state.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using System.Buffers;
using System.Collections.Generic;
using Vector2 = UnityEngine.Vector2;

namespace Orx.Core.Domain.Units.BossBrutalkh
{
    public class BossBrutalkhUnit : BaseBossWithObstacle
    {
        /// <summary>
        /// Raised by StartAttack, which the casting state calls once per cast, shortly before its
        /// cast timer runs out.
        /// </summary>
        public event BrutalkhAttackStartedEventHandler OnAttackStarted;

        public HashSet<Point> TargetLocations { get; private set; }

        public Corner TargetCorner { get; private set; }

        public BossBrutalkhUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad,
            MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, MissionStatisticService missionStatisticService,
            BossService bossService, OrxService orxService, ReserveLocationService reserveLocationService,
            FogService fogService, ObstacleObserver obstacleObserver, ItemService itemService, IPerkService perkService,
            IDamageForwardService damageForwardService, ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService, ITickObserver tickObserver,
            IDeathObserver deathObserver)
            : base(unitData, position, unitSquad, missionMessenger, gameDataManager, targetObserver,
                missionStatisticService, reserveLocationService, fogService, obstacleObserver, bossService,
                itemService, perkService, damageForwardService, chainHitService, buffFactory, orxService, buffService, tickObserver, deathObserver)
        {
        }

        public override bool CanStartDay()
        {
            // Holds the day back only while the boss is alive, not being disposed and in the
            // casting state; any one of the three conditions lets the day start.
            return IsDisposing || CurrentState.Code != RegularBossStateCode.Casting || AliveState == AliveState.Dead;
        }

        public void StartAttack()
        {
            OnAttackStarted?.Invoke();
        }

        public void UpdateTarget(Corner targetCorner, HashSet<Point> targetLocations)
        {
            TargetCorner = targetCorner;
            TargetLocations = targetLocations;
        }

        public void Cast(HashSet<Point> targetLocations)
        {
            // The pooled array may be longer than requested, so only the first playerTargetsCount
            // entries are read, and it goes back to the pool before any spawning.
            var units = ArrayPool<IAttackTarget>.Shared.Rent(ListCapacity.MaxAoeTargetsCount);
            var playerTargetsCount = Context.TargetObserver.GetPlayerTargetsByLocations(targetLocations, units);
            for (var i = 0; i < playerTargetsCount; i++)
            {
                units[i].Kill(false);
            }
            ArrayPool<IAttackTarget>.Shared.Return(units);

            // Spawning is the fallback for a cast that hit no player target at all.
            if (playerTargetsCount <= 0)
            {
                var count = int.Parse(Context.BossService.BossModel.Settings["SpawnUnitCount"]);
                // Integer division: a SpawnUnitCount of 7 over 3 cells gives 2 per cell, so 6
                // units in all and the remainder is dropped; the set must hold at least one cell
                // because the count is divided by its size.
                var spawnUnitToCell = count / targetLocations.Count;
                foreach (var targetLocation in targetLocations)
                {
                    var unitCode = Context.BossService.BossModel.Settings["SpawnUnitCode"];
                    Context.OrxService.SpawnOnCurse(unitCode, spawnUnitToCell, targetLocation);
                }
            }
        }
    }
}
