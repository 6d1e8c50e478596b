/*
 * Decides whether damage aimed at an entity is diverted elsewhere by one of two mission artifacts.
 * TryToRedirectDamage tries the berserker rule first and the death knight rule second, and stops
 * at the first rule that applies. The artifact fractions are read once, at construction.
 */
using System.Collections.Generic;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services
{
    public class DamageForwardService : IDamageForwardService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly ITargetObserver _targetObserver;
        private readonly float _berserkerAscensionDamageReduction;
        private readonly float _deathKnightRedirectedDamage;

        public DamageForwardService(IMissionDataManager missionDataManager, ITargetObserver targetObserver)
        {
            _missionDataManager = missionDataManager;
            _targetObserver = targetObserver;
            // A missing artifact leaves its fraction at 0. The Try methods check whether the
            // artifact itself is present, not the fraction.
            _berserkerAscensionDamageReduction = _missionDataManager.MissionArtifactSettings.BerserkerAscension?.OrxDamageReductionFraction ?? 0;
            _deathKnightRedirectedDamage = _missionDataManager.MissionArtifactSettings.DeathKnightRedirectDamage?.RedirectedDamageFraction ?? 0;
        }

        /// <summary>
        /// Returns true when a rule fired, and redirectedDamage then holds the amount that rule
        /// reports as redirected; when neither rule applies, it stays 0.
        /// </summary>
        public bool TryToRedirectDamage(IAliveEntity caller, IDamageInfo damageInfo, int damage, out int redirectedDamage)
        {
            redirectedDamage = 0;

            if (TryApplyBerserkersAscension(caller, damageInfo, damage, ref redirectedDamage))
            {
                return true;
            }

            if (TryApplyDeathKnightRedirect(caller, damageInfo, damage, ref redirectedDamage))
            {
                return true;
            }

            return false;
        }

        private bool TryApplyBerserkersAscension(IAliveEntity caller, IDamageInfo damageInfo, int damage, ref int redirectedDamage)
        {
            if (_missionDataManager.MissionArtifactSettings.BerserkerAscension == null || !caller.IsOnPlayerSide)
            {
                return false;
            }
            
            if (caller is Village {IsNeutral: true})
            {
                return false;
            }
            
            // A caller that is itself a mission objective gets no redirection.
            IList<IAttackTarget> goals = _targetObserver.MissionObjectives;
            int goalsCount = goals.Count;
            
            for (int i = 0; i < goalsCount; i++)
            {
                if (goals[i].Id == caller.Id)
                {
                    return false;
                }
            }

            // The whole hit counts as redirected, while each objective receives only the reduced
            // amount. With damage 100 and a fraction of 0.3, redirectedDamage is 100 and every
            // objective is damaged by about 30.
            redirectedDamage = damage;
            int reducedDamage = MathHelper.MultIntWithoutOverflow(damage, _berserkerAscensionDamageReduction);
            RedirectedDamageInfo damageInfoCopy = new RedirectedDamageInfo(damageInfo, reducedDamage);

            // Damage is applied over a pooled snapshot, so the loop is not disturbed if the
            // objective list changes while objectives take damage.
            using (CollectionPool<List<IAttackTarget>, IAttackTarget>.Get(out List<IAttackTarget> goalsCopy))
            {
                goalsCopy.AddRange(goals);

                for (int i = 0; i < goalsCount; i++)
                {
                    goalsCopy[i].Damage(damageInfoCopy);
                }
            }
            
            return true;
        }
        
        private bool TryApplyDeathKnightRedirect(IAliveEntity caller, IDamageInfo damageInfo, int damage, ref int redirectedDamage)
        {
            if (_missionDataManager.MissionArtifactSettings.DeathKnightRedirectDamage == null || caller.IsOnPlayerSide)
            {
                return false;
            }
            
            // Redirection needs a commander that is alive, not waiting to resurrect, and not the
            // entity being damaged.
            if (_missionDataManager.OrxCommander == null ||
                _missionDataManager.OrxCommander.AliveState == AliveState.Dead || _missionDataManager.OrxCommander.AliveState == AliveState.WaitingToResurrect ||
                _missionDataManager.OrxCommander.Id == caller.Id) // Command can't damage itself using DK artifact
            {
                return false;
            }
            
            // Only the fraction moves here: damage 100 with a fraction of 0.25 sends about 25 to
            // the commander and reports 25.
            redirectedDamage = MathHelper.MultIntWithoutOverflow(damage, _deathKnightRedirectedDamage);
            RedirectedDamageInfo damageInfoCopy = new RedirectedDamageInfo(damageInfo, redirectedDamage);
            _missionDataManager.OrxCommander.Damage(damageInfoCopy);
            
            return true;
        }
    }
}
