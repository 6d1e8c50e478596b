/*
 * A sealed orx unit that adds no behavior of its own. It only forwards its dependencies to
 * BaseOrxUnit, passing true as the fourth base argument.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    public sealed class DefaultOrxUnit : BaseOrxUnit
    {
        /// <summary>
        /// The order of arguments differs between this constructor and the base call: clanPerks
        /// moves to the end and fogService, rangeService and pathService change places, so edit
        /// both lists together.
        /// </summary>
        public DefaultOrxUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks,
            FogService fogService, MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, RangeService rangeService,
            MissionStatisticService missionStatisticService, PathService pathService, ItemService itemService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            IBuffFactory buffFactory, IBuffService buffService, RevealObserver revealObserver,
            DamageService damageService, TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver,
            IDeathObserver deathObserver) : base(unitData, position, unitSquad, true, fogService,
            missionMessenger, rangeService, gameDataManager, targetObserver, missionStatisticService,
            itemService, perkService, damageForwardService, pathService, chainHitService,
            buffFactory, buffService, revealObserver, damageService, targetScanBlockFactory,
            tickObserver, deathObserver, clanPerks)
        {
        }
    }
}
