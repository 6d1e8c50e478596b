/*
 * A resurrectable orx unit that carries a squad. It keeps an orx model and a unit count, plus a
 * cast time read from its settings. When its spawning state finishes counting down, SpawnSquad has
 * the orx service create that group at the unit's position and then kills the unit.
 */
using System.Collections.Generic;
using System.Globalization;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using UnityEngine;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour
{
	public sealed class TrojanOrxUnit : BaseOrxUnit, IFollowTarget
	{
		private readonly OrxService _orxService;
        /// <summary>
        /// Seconds the spawning state waits before calling SpawnSquad, taken from the CastTime
        /// setting.
        /// </summary>
        public readonly float TimeToCastAfterPathComplete;
        private readonly OrxModel _orxModel;
        private readonly int _unitCount;


        public TrojanOrxUnit(IUnitData unitData, Vector2 position, IUnitSquad unitSquad, List<Perk> clanPerks, FogService fogService, 
			MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITargetObserver targetObserver, RangeService rangeService,
			MissionStatisticService missionStatisticService, PathService pathService, ItemService itemService,
			IPerkService perkService, IDamageForwardService damageForwardService,
            ChainHitService chainHitService, IBuffFactory buffFactory, IBuffService buffService,
            RevealObserver revealObserver, DamageService damageService, OrxService orxService, TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver, IDeathObserver deathObserver,
            OrxModel orxModel, int unitCount) 
			: base(unitData, position, unitSquad, true, fogService, missionMessenger, rangeService, gameDataManager, targetObserver,
				missionStatisticService, itemService, perkService, damageForwardService, pathService, chainHitService, buffFactory,
				buffService, revealObserver, damageService, targetScanBlockFactory, tickObserver, deathObserver, clanPerks)
		{
			_orxService = orxService;
			_orxModel = orxModel;
			_unitCount = unitCount;
			// InvariantCulture makes a value such as "1.5" parse the same way under any device
			// locale.
			TimeToCastAfterPathComplete = float.Parse(unitData.Settings["CastTime"], CultureInfo.InvariantCulture);
		}

		public void SpawnSquad()
        {
	        // The group uses the model and count given at construction; Kill(true) then removes
	        // the Trojan itself.
	        _orxService.SpawnOrxGroup(_orxModel, _unitCount, Position, null);
	        Kill(true);
        }
    }
}
