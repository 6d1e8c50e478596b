/*
 * Picks targets for a medevac unit in priority order: a still-damaged current heal target, the
 * nearest heal target, the best enemy in aggression range, the first member of the followed squad,
 * a non-medevac target left by the heal search, a follow target, and finally the nearest mission
 * objective. The base scan class reports each pick through OnNewTargetSet, which classifies it as
 * Heal, Follow or Attack. Updating drops a heal target once it reaches full health and speeds up
 * the next scan.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units.MedevacOrxBehaviour;
using Orx.Core.GameData.Enums;
using System.Linq;
using UnityEngine;

namespace Orx.Core.Domain.Blocks
{
    public class MedevacTargetScanBlock : BaseScanBlock<ITarget, MedevacOrxUnit>
    {
        private TargetType _targetType;
        private ISquad _followSquadTarget;

        public override TargetType TargetType => this._targetType;

        public override ISquad TargetSquad => this._followSquadTarget;

        public MedevacTargetScanBlock(MedevacOrxUnit entity, bool isActive, AttributeBlock attributeBlock, IPositionBlock positionBlock, ITargetObserver targetObserver, float searchRateSec)
            : base(entity, isActive, attributeBlock, positionBlock, targetObserver, searchRateSec)
        {
        }

        protected override void OnNewTargetSet(ITarget target, float distance)
        {
            base.OnNewTargetSet(target, distance);
            // Same-side targets at full health become Follow, damaged ones Heal, and opposite-side
            // ones Attack; for example an ally at 80 of 100 health is Heal.
            var entity = target as IAliveEntity;
            var isSameSide = this.Entity.IsOnPlayerSide == entity.IsOnPlayerSide;
            if (isSameSide)
            {
                this._targetType = entity.Health == entity.CurrentHealth ? TargetType.Follow : TargetType.Heal;
            }
            else
            {
                this._targetType = TargetType.Attack;
            }
        }

        protected override ITarget GetTarget(MedevacOrxUnit entity, out float distance)
        {
            distance = int.MaxValue;

            // The current patient is kept while still damaged, skipping a new search.
            if (this.Target != null && this._targetType == TargetType.Heal)
            {
                var healTarget = (IHealTarget)this.Target;
                if (healTarget.CurrentHealth != healTarget.Health)
                {
                    distance = Vector2.Distance(healTarget.Position, this.Entity.Position);
                    return healTarget;
                }
            }

            // When the heal search fails, its out target is checked again further down as a follow
            // candidate.
            if (this.TargetObserver.GetNearestHealTarget(entity, this.GetScanRange(), this.PositionBlock.Position, out var target, out distance))
            {
                return target;
            }

            var attackTarget = this.TargetObserver.GetBestNearestTarget(entity, this.GetScanRange(), this.PositionBlock.Position, false, out distance);
            if (attackTarget != null)
            {
                return attackTarget;
            }

            // An empty followed squad is forgotten so later scans look for a new one; otherwise
            // its first aim is followed.
            if (this._followSquadTarget != null)
            {
                if (!this._followSquadTarget.IsEmpty)
                {
                    var followTarget = this._followSquadTarget.Aims.First();
                    distance = Vector2.Distance(followTarget.Position, this.Entity.Position);
                    return followTarget;
                }
                this._followSquadTarget = null;
            }

            // A non-medevac unit left by the heal search is followed, and its squad, if it has
            // one, becomes the follow squad.
            if (target != null && target is not MedevacOrxUnit)
            {
                this._followSquadTarget = (target as IEntityWithSquad)?.Squad;
                distance = Vector2.Distance(target.Position, this.Entity.Position);
                return target;
            }

            // Both fallback searches use 10000 as their range.
            var followTargetCandidate = this.TargetObserver.GetBestNearestFollowTarget(entity, 10000, this.PositionBlock.Position, out distance);

            if (followTargetCandidate != null)
            {
                this._followSquadTarget = (followTargetCandidate as IEntityWithSquad)?.Squad;
                return followTargetCandidate;
            }

            // Last resort; the result may be null, and distance keeps the value set by the follow
            // search.
            var nearestObjective = TargetHelper.GetNearestTarget<IAttackTarget>(this.PositionBlock.Position, 10000, true, out _, TargetScanFilterType.Default, this.TargetObserver.MissionObjectives, null, null);
            return nearestObjective;
        }

        protected override float GetScanRange()
        {
            return this.Entity.AgrRange;
        }

        /// <summary>
        /// Runs after the base update; a heal target at full health is cleared and the scan sped up
        /// so a new target is chosen soon.
        /// </summary>
        protected override void Updating()
        {
            base.Updating();

            if (this.Target != null && this._targetType == TargetType.Heal)
            {
                var healTarget = (IHealTarget)this.Target;
                if (healTarget.CurrentHealth == healTarget.Health)
                {
                    this.ClearTarget();
                    this.SpeedUpScan();
                }
            }
        }
    }
}
