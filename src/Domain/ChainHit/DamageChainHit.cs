/*
 * Chain hit that deals damage. At each stop it scales its own chain damage info by the chain
 * multiplier, then strikes at the target's aim position. Each leap picks the nearest attack target
 * that is not blacklisted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Orx.Core.GameData;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.ChainHit
{
    public class DamageChainHit : BaseChainHit<IAttackTarget>
    {
        private readonly IDamageInfo _damageInfo;
        private readonly DamageService _damageService;
        private readonly ITargetObserver _targetObserver;

        public DamageChainHit(HashSet<Guid> blackList, Vector2 startPosition, IDamageInfo damageInfo, IAttackTarget firstTarget,
            DamageService damageService, IGameDataManager gameDataManager, ITargetObserver targetObserver, ITickObserver tickObserver)
            : base(blackList, startPosition, damageInfo.ChainCount, damageInfo.Element, damageInfo.AttackRpm, firstTarget, gameDataManager, tickObserver)
        {
            _damageService = damageService;
            _targetObserver = targetObserver;
            // Later reductions act on this ChainDamageInfo built from the incoming info; the base
            // constructor has already read chain count, element and rpm from the original.
            _damageInfo = new ChainDamageInfo(damageInfo);
        }

        protected override void HitInner(float chainMultiplier)
        {
            // The reduction runs before every strike, including the first one.
            _damageInfo.ReduceDamage(chainMultiplier);
            // Damage is applied at a position, and no specific target object is passed.
            _damageService.Hit(CurrentTarget.AimPosition, _damageInfo, target: null);
        }

        protected override bool GetTarget(float range, Vector2 position, HashSet<Guid> blackList, out IAttackTarget target)
        {
            // Invisible targets are never picked for a leap.
            return _targetObserver.GetNearestTarget(_damageInfo, range, position, ignoreInvisible: false, out target, blackList);
        }
    }
}
