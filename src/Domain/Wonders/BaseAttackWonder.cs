/*
 * Base for wonders that finish when all their targets are destroyed, with any number of boreal
 * units taking part. Subclasses register targets through AddWonderTarget, and each destroyed
 * target is removed from the set. When no targets remain, the base finishing sequence runs, which
 * shares the bounty evenly among the participants still present. Units leave the participant set
 * when they are disposed.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Wonders
{
    public abstract class BaseAttackWonder : BaseWonder, IAttackWonder
    {
        /// <summary>
        /// Compared by entity, so a unit counts once however often it participates.
        /// </summary>
        private readonly HashSet<IBorealUnit> _borealParticipators = new HashSet<IBorealUnit>(new EntityEqualityComparer<IBorealUnit>());
        private readonly HashSet<IAttackWonderTarget> _wonderTargets = new HashSet<IAttackWonderTarget>();
        public override HashSet<IBorealUnit> Participants => _borealParticipators;

        /// <summary>
        /// Passes no participant limit to the base, so any number of units may join.
        /// </summary>
        protected BaseAttackWonder(IWonderModel wonderModel, Corner corner, MissionMessenger missionMessenger) : base(wonderModel, corner, missionMessenger, null)
        {
        }

        protected BaseAttackWonder(IWonderModel wonderModel, Point location, MissionMessenger missionMessenger) : base(wonderModel, location, missionMessenger, null)
        {
        }

        public void Participate(IBorealUnit borealUnit)
        {
            // The dispose handler is attached only when the unit is first added, so repeated calls
            // do not attach it twice.
            if (_borealParticipators.Add(borealUnit))
            {
                borealUnit.OnDisposed += OnBorealUnitDisposed;
            }
        }

        public void WonderTargetDestroyed(IAttackWonderTarget wonderTarget)
        {
            _wonderTargets.Remove(wonderTarget);
            // The wonder finishes as soon as the target set is empty after a removal.
            if (_wonderTargets.Count <= 0)
            {
                FinishWonder();
            }
        }

        public IEnumerable<IAttackWonderTarget> GetAttackWonderTargets()
        {
            return _wonderTargets;
        }

        protected override void DistributeBounty()
        {
            // Each participant gets the bounty divided by the number of participants, rounded. For
            // example, a bounty of 10 with 3 participants gives round(3.33) = 3 each.
            int bounty = (int)Math.Round(Bounty / (float)_borealParticipators.Count);

            foreach (IBorealUnit borealParticipator in _borealParticipators)
            {
                borealParticipator.CollectBounty(bounty);
            }
            
            // Participants are cleared after payment, so the set is empty once the wonder has paid
            // out.
            _borealParticipators.Clear();
        }

        protected void AddWonderTarget(IAttackWonderTarget wonderTarget)
        {
            _wonderTargets.Add(wonderTarget);
        }

        private void OnBorealUnitDisposed(object sender, EventArgs e)
        {
            IBorealUnit unit = (IBorealUnit)sender;
            _borealParticipators.Remove(unit);
            unit.OnDisposed -= OnBorealUnitDisposed;
        }
    }
}
