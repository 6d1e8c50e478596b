/*
 * Drives this boss's cast. When the state is built it chooses the neighbouring corner to strike.
 * During updates it fires the attack animation once the base cast timer drops under
 * AnimationAttackTime, and on Cast it hands the chosen cells to the unit. The _attackStarted flag
 * limits the animation to one start per cast and is cleared when the cast lands.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;
using Orx.Core.Domain.Units.DefaultOrx;
using System.Collections.Generic;

namespace Orx.Core.Domain.Units.BossBrutalkh.States
{
    public class BossBrutalkhCastingState : RegularBossCastingState
    {
        private const float AnimationAttackTime = 0.75f;

        private bool _attackStarted;
        private HashSet<Point> _targetLocations;
        private Corner _targetCorner;
        private readonly BossBrutalkhUnit _unit;

        public BossBrutalkhCastingState(RegularBossStateContext context, IRegularBossStateFactory factory) 
            : base(context, factory)
        {
            _unit = (BossBrutalkhUnit) Context.Unit;
            UpdateCastTargetLocations();
        }

        public override void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            base.Update(gameSpeed, deltaTime, context, transactionsQueue);
            // Runs after the base update, so CastTimer has already advanced this frame; the flag
            // stops the event from firing again on later frames of the same cast.
            if (CastTimer < AnimationAttackTime & !_attackStarted)
            {
                StartAttack();
            }
        }

        protected override void Cast()
        {
            _attackStarted = false;
            _unit.Cast(_targetLocations);
        }

        private void StartAttack()
        {
            _unit.StartAttack();
            _attackStarted = true;
        }

        private void UpdateCastTargetLocations()
        {
            // Tries the neighbour corners of PreparingCorner in order, and each candidate's cells
            // exclude those the preparing corner already covers. The first corner whose remaining
            // cells hold a player tile wins. The last neighbour is taken regardless, so a target
            // is set whenever there is at least one neighbour.
            var preparingLocations = Context.Unit.PreparingCorner.GetConnectedLocation();
            var corners = Context.Unit.PreparingCorner.GetNeighborCorners();
            var cornerLength = corners.Length;
            for (var i = 0; i < cornerLength; i++)
            {
                var cornerTemp = corners[i];
                var allConnectedLocations = cornerTemp.GetConnectedLocation();
                var haveTargetLocations = new HashSet<Point>(allConnectedLocations);
                haveTargetLocations.ExceptWith(preparingLocations);
                if (i == cornerLength - 1 || Context.BossService.HavePlayerTileOnLocations(haveTargetLocations))
                {
                    _targetCorner = cornerTemp;
                    _targetLocations = haveTargetLocations;
                    _unit.UpdateTarget(_targetCorner, _targetLocations);
                    break;
                }
            }
        }
    }
}
