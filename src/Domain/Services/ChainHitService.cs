/*
 * Starts a damage or heal chain by finding the nearest valid target within the configured leap
 * range of a position, with the caller excluded. When a target is found, it builds a
 * DamageChainHit or HealChainHit. It hands over the ignore set and the services the chain uses,
 * then announces the chain through the mission messenger. With no target in range, nothing is
 * created or sent.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.ChainHit;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
    public class ChainHitService
    {
        private readonly ITargetObserver _targetObserver;
        private readonly DamageService _damageService;
        private readonly IHealService _healService;
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly ITickObserver _tickObserver;

        public ChainHitService(ITargetObserver targetObserver, DamageService damageService, IHealService healService, MissionMessenger missionMessenger, IGameDataManager gameDataManager, ITickObserver tickObserver)
        {
            _targetObserver = targetObserver;
            _damageService = damageService;
            _healService = healService;
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _tickObserver = tickObserver;
        }

        public void TryActivateChainHit(IEntity caller, Vector2 position, IDamageInfo damageInfo)
        {
            var range = _gameDataManager.Settings.ChainHitLeapRange;
            // This same set instance is passed into the chain hit, so the chain begins with the
            // caller already excluded.
            var ignoreTargetIds = new HashSet<Guid>
            {
                caller.Id
            };
            if (_targetObserver.GetNearestTarget(damageInfo, range, position, false, out IAttackTarget target, ignoreTargetIds))
            {
                // The chain hit is only constructed here and handed to the messenger; this method
                // does not run it.
                var chainHit = new DamageChainHit(ignoreTargetIds, position, damageInfo, target, _damageService, _gameDataManager, _targetObserver, _tickObserver);
                _missionMessenger.ChainHitActivated(caller, chainHit);
            }
        }

        public void TryActivateHealChainHit(BaseEntityWithAttributes caller, Vector2 position, IHealInfo healInfo)
        {
            var range = _gameDataManager.Settings.ChainHitLeapRange;
            var ignoreTargetIds = new HashSet<Guid>
            {
                caller.Id
            };

            // The heal search is keyed on the heal source rather than the caller. The float
            // returned through the second out parameter is discarded.
            if (_targetObserver.GetNearestHealTarget(healInfo.HealSource, range, position, out IHealTarget target, out float _, ignoreTargetIds))
            {
                // Like the damage path, it receives the same ignore set that already holds the
                // caller.
                var chainHit = new HealChainHit(ignoreTargetIds, position, healInfo, target, _healService, _gameDataManager, _targetObserver, _tickObserver);
                _missionMessenger.ChainHitActivated(caller, chainHit);
            }
        }
    }
}
