/*
 * Records, by Id, which targets a BerserkOrxUnit has struck, and registers the unit with the tick
 * observer's ActiveBerserkOrxUnitCollection on its first distinct target. The Id set is taken from
 * Unity's CollectionPool in the constructor and returned to it in Disposed. KillCount and
 * CurrentBloodlastPerk are open for other code to set.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Blocks;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using UnityEngine.Pool;
using UnityEngine;

namespace Orx.Core.Domain.Units
{
    public class BerserkOrxUnit : BaseOrxUnit
    {
        private readonly ITickObserver _tickObserver;
        /// <summary>
        /// Pooled set of struck target Ids. It is public, so other code can read or clear it.
        /// </summary>
        public readonly HashSet<Guid> AttackedTargets;

        public int                KillCount            { get; set; }
        public Perk               CurrentBloodlastPerk { get; set; }
        
        public BerserkOrxUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks,
                FogService fogService, MissionMessenger missionMessenger, RangeService rangeService,
                IGameDataManager gameDataManager, ITargetObserver targetObserver, MissionStatisticService missionStatisticService, ItemService itemService,
                IPerkService perkService, IDamageForwardService damageForwardService, PathService pathService,
                ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService,
                RevealObserver revealObserver, DamageService damageService, TargetScanBlockFactory targetScanBlockFactory,
                ITickObserver tickObserver, IDeathObserver deathObserver) : base(unitData, position, unitSquad, true, fogService,
            missionMessenger, rangeService, gameDataManager, targetObserver, missionStatisticService, itemService, perkService,
            damageForwardService, pathService, chainHitService, buffFactory, buffService, revealObserver,
            damageService, targetScanBlockFactory, tickObserver, deathObserver, clanPerks)
        {
            _tickObserver = tickObserver;
            AttackedTargets = CollectionPool<HashSet<Guid>, Guid>.Get();
        }

        public override void Strike(IAttackTarget lockedTarget, float damageDistance)
        {
            base.Strike(lockedTarget, damageDistance);
            
            // Example: strikes on A, A, then B give counts 1, 1, 2, and only the first strike on A
            // registers the unit. If other code empties the set, the next new target registers the
            // unit again.
            if (AttackedTargets.Add(lockedTarget.Id))
            {
                if (AttackedTargets.Count == 1)
                {
                    _tickObserver.ActiveBerserkOrxUnitCollection.Register(this);    
                }
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // The set goes back to the pool after the base teardown; once released, this unit must
            // not use AttackedTargets.
            CollectionPool<HashSet<Guid>, Guid>.Release(AttackedTargets);
        }
    }
}
