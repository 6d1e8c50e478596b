/*
 * Giga orc unit that turns under a rotate block and turns berserk once its health falls below a
 * configured share, then fires a rectangular laser through polygon hits. Health changes feed
 * TryActivateBerserk, which grants the berserk and damage-immunity perks. ActivateBerserk later
 * raises OnTransformationEnded and drops the immunity, and DeactivateBerserk removes the berserk
 * perk. Every update advances the rotation. While the unit is in the berserk state set past its
 * Transformation state, a countdown fires the laser at the attack rate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BerserkGigaOrxBehavior;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Units.GigaOrx
{
    public sealed class GigaOrxUnit : BaseOrxUnit, IEntityToRotate
    {
        /// <summary>
        /// Raised by ActivateBerserk with a null sender and empty event arguments.
        /// </summary>
        public event EventHandler OnTransformationEnded;
        public float Angle => _rotateBlock.Angle;
        private readonly RotateBlock _rotateBlock;
        private readonly DamageService _damageService;
        
        /// <summary>
        /// Time left before the next laser hit, scaled by game speed. It starts at zero, so the
        /// first berserk update with a positive time step fires at once.
        /// </summary>
        private float _tickToNextLaserHit;
        
        private readonly Perk _berserkPerk;
        private readonly Perk _damageImmunePerk;
        /// <summary>
        /// Threshold on a 0 to 100 scale, read from the unit settings. Berserk triggers only
        /// strictly below it.
        /// </summary>
        private readonly float _healthPercentForBerserkActivate;
        
        /// <summary>
        /// The &amp;&amp; short-circuit stops the cast from running unless the state set is
        /// GigaBerserk, where the current state carries berserk codes. During Transformation the
        /// laser stays off.
        /// </summary>
        private bool IsBerserk =>
            StateSet == StateSet.GigaBerserk &&
            ((IState<BerserkGigaOrxUnitStateCode>)CurrentState).Code != BerserkGigaOrxUnitStateCode.Transformation;
        
        public GigaOrxUnit(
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
            DamageService damageService,
            ChainHitService chainHitService,
            IBuffFactory buffFactory,
            IBuffService buffService,
            RevealObserver revealObserver,
            TargetScanBlockFactory targetScanBlockFactory,
            ITickObserver tickObserver,
            IDeathObserver deathObserver)
            : base(
                unitData,
                position,
                unitSquad,
                true,
                fogService,
                missionMessenger,
                rangeService,
                gameDataManager,
                targetObserver,
                missionStatisticService,
                itemService,
                perkService,
                damageForwardService,
                pathService,
                chainHitService,
                buffFactory,
                buffService,
                revealObserver,
                damageService,
                targetScanBlockFactory,
                tickObserver,
                deathObserver,
                clanPerks)
        {
            _damageService = damageService;
            _rotateBlock = new RotateBlock(this);
            // InvariantCulture makes the setting parse with a dot as the decimal separator
            // whatever the machine locale is. A malformed value makes float.Parse throw, so the
            // unit is not built.
            _healthPercentForBerserkActivate = float.Parse(Data.Settings["HealthPercentForBerserkActivate"],
                    CultureInfo.InvariantCulture);
            
            // Both perks are looked up once by id and reused for every add and remove.
            _berserkPerk = perkService.GetPerk("perk_giga_orx_berserk");
            _damageImmunePerk = perkService.GetPerk("perk_damage_immune");
        }
        
        public override void AttributeFloatValueChanged(AttributeEnum attributeCode, float newValue, float oldValue)
        {
            base.AttributeFloatValueChanged(attributeCode, newValue, oldValue);

            // Keeps the rotate block's turning speed in step with the RotateSpeed attribute
            // whenever it changes.
            if (attributeCode ==  AttributeEnum.RotateSpeed)
            {
                _rotateBlock.UpdateSpeed(newValue);
            }
        }
        
        public override void AttributeIntegerCurrentValueChanged(AttributeEnum attributeCode, int newValue, int oldCurrentValue)
        {
            base.AttributeIntegerCurrentValueChanged(attributeCode, newValue, oldCurrentValue);

            // Only current-health changes are checked. Every qualifying change calls AddPerk for
            // both perks.
            if (attributeCode == AttributeEnum.Health && TryActivateBerserk(newValue))
            {
                AddPerk(_berserkPerk);
                AddPerk(_damageImmunePerk);
            }
        }
        
        private bool TryActivateBerserk(int currentHealth)
        {
            // Berserk can start only from the default orc state set. This check also guards the
            // cast below.
            if (StateSet != StateSet.DefaultOrx)
            {
                return false;
            }

            var defaultOrxState = ((IState<DefaultOrxUnitStateCode>)CurrentState).Code;
            // A unit that is waiting to resurrect or already dead cannot turn berserk, even when
            // its health changes during those states.
            if (defaultOrxState == DefaultOrxUnitStateCode.WaitingToResurrect ||
                AliveState == AliveState.Dead)
            {
                return false;
            }

            // The float casts avoid integer division, which would give 0 here. Example: current
            // 250 of Health 1000 gives 25, so a threshold of 30 returns true, while exactly 30
            // would not.
            var healthPercent = (float)currentHealth / (float)Health * 100f;
            
            return healthPercent < _healthPercentForBerserkActivate;
        }
        
        public void DeactivateBerserk()
        {
            // Only the berserk perk is removed; ActivateBerserk removes the immunity perk
            // separately.
            RemovePerk(_berserkPerk);
        }
        
        #region Updates

        protected override void Updated(
            float gameSpeed,
            float deltaTime,
            IContext context,
            Queue<ITransaction> transactionsQueue)
        {
            base.Updated(gameSpeed, deltaTime, context, transactionsQueue);
            
            // Rotation advances every update before the laser fires, so the laser uses this
            // update's angle.
            _rotateBlock.OnUpdate(gameSpeed);
            if (IsBerserk)
            {
                LaserTick(gameSpeed, deltaTime);
            }
        }

        public void ActivateBerserk()
        {
            // Removing the immunity here means the damage-immune perk this unit granted lasts only
            // from the health trigger until this call.
            OnTransformationEnded?.Invoke(null, EventArgs.Empty);
            
            RemovePerk(_damageImmunePerk);
        }
        
        private void LaserTick(float deltaTime, float gameSpeed)
        {
            // The countdown drops by the product of the time step and game speed. Example:
            // AttackRpm 120 resets it to 60 / 120 = 0.5. Any overshoot below zero is discarded. An
            // AttackRpm of 0 gives an infinite reset, so no further hit fires.
            _tickToNextLaserHit -= deltaTime * gameSpeed;
            if (_tickToNextLaserHit < 0f)
            {
                LaserLineHit();
                _tickToNextLaserHit = 60f / AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRpm);
            }
        }

        private void LaserLineHit()
        {
            var attackRange = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange);
            // AoeRange is halved into the side offset. Example: AoeRange 4 gives laserWidth 2,
            // applied along the vectors at the angle plus and minus 90 degrees at both the start
            // at AimPosition and the far end, attackRange along the angle.
            var laserWidth = AttributeBlock.GetAttributeValue<float>(AttributeEnum.AoeRange) / 2f;
            var startLaserPos = MapHelper.ConvertV2ToV3(AimPosition);
            var endLaserPos = startLaserPos + startLaserPos.UnityForwardFromAngle(_rotateBlock.Angle) * attackRange;
            // The corner order is start-left, start-right, end-right, end-left as passed to
            // PolygonHit.
            var laserPolygon = new Vector3[4]
            {
                startLaserPos + startLaserPos.UnityForwardFromAngle(_rotateBlock.Angle + 90f) * laserWidth,
                startLaserPos + startLaserPos.UnityForwardFromAngle(_rotateBlock.Angle - 90f) * laserWidth,
                endLaserPos + endLaserPos.UnityForwardFromAngle(_rotateBlock.Angle - 90f) * laserWidth,
                endLaserPos + endLaserPos.UnityForwardFromAngle(_rotateBlock.Angle + 90f) * laserWidth
            };
            
            // Each laser pulse deals its damage through a single PolygonHit call over the
            // rectangle.
            _damageService.PolygonHit(new ArrowDamageInfo<GigaOrxUnit>(this, BulletCode, 0f), laserPolygon);
        }
        
        #endregion
    }
}
