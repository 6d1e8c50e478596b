/*
 * Chain hit that heals. At each stop it scales its own chain heal info by the chain multiplier,
 * then heals at the target's aim position. Each leap picks the nearest heal target for the info's
 * heal source that is not blacklisted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;

namespace Orx.Core.Domain.ChainHit
{
    public class HealChainHit : BaseChainHit<IHealTarget>
    {
        private readonly IHealInfo _healInfo;
        private readonly IHealService _healService;
        private readonly ITargetObserver _targetObserver;

        public HealChainHit(HashSet<Guid> blackList, Vector2 startPosition, IHealInfo healInfo, IHealTarget firstTarget,
            IHealService healService, IGameDataManager gameDataManager, ITargetObserver targetObserver, ITickObserver tickObserver)
            : base(blackList, startPosition, healInfo.ChainCount, healInfo.Element, healInfo.HealRpm, firstTarget, gameDataManager, tickObserver)
        {
            _healService = healService;
            _targetObserver = targetObserver;
            // Later reductions act on this ChainHealInfo built from the incoming info; the base
            // constructor has already read chain count, element and rpm from the original.
            _healInfo = new ChainHealInfo(healInfo);
        }

        protected override void HitInner(float chainMultiplier)
        {
            // The reduction runs before every heal, including the first one.
            _healInfo.ReduceHeal(chainMultiplier);
            _healService.HealAtPosition(CurrentTarget.AimPosition, _healInfo);
        }

        protected override bool GetTarget(float range, Vector2 position, HashSet<Guid> blackList, out IHealTarget target)
        {
            // The observer's second out value is discarded; only the target is used.
            return _targetObserver.GetNearestHealTarget(_healInfo.HealSource, range, position, out target, out var _, blackList);
        }
    }
}
