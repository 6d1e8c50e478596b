/*
 * Groups units into a squad that shares one aim and one contract head. Units join through
 * RegisterUnit and leave through RemoveUnit. When any ranged member reports a found target, the
 * squad takes that target's squad as its aim, and SetAim hands it to every ranged member. The
 * squad listens to its target squad's OnDismissed to drop the aim. When the last unit leaves, the
 * squad finishes its contract and raises its own OnDismissed, which squads aiming at it hear in
 * turn.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public abstract class BaseUnitSquad : BaseDomainEntity, IUnitSquad
    {
        /// <summary>
        /// The unit marked as contract head target. It is whatever First() yields from the HashSet,
        /// so it follows set order, not registration order.
        /// </summary>
        private IUnit    _headUnit;
        private readonly string[] _tags;

        public IContract Contract => _contract;
        public          string[]                  Tags          => _tags;
        public          List<IAttackTarget>       Aims          => _aims;
        public          HashSet<IUnit>            Units         => _units;
        public          bool                      IsEmpty       => _units.Count < 1;

        public event EventHandler OnUpdated;
        public event EventHandler OnDismissed;

        /// <summary>
        /// Membership uses EntityEqualityComparer, so two objects that comparer counts as equal are
        /// treated as one unit.
        /// </summary>
        private readonly HashSet<IUnit>                   _units     = new HashSet<IUnit>(new Orx.Core.Domain.EqualityComparers.EntityEqualityComparer());
        /// <summary>
        /// Mirrors _units: a unit is added here or removed from here only when the set itself
        /// changes.
        /// </summary>
        private readonly List<IAttackTarget>              _aims      = new List<IAttackTarget>();
        private          ISquad                           _currentTargetSquad;
        private IContract _contract;

        
        protected BaseUnitSquad(string[] tags) : base(EntityType.UnitSquad)
        {
            _tags     = tags;
        }

        public void RegisterUnit(IUnit unit)
        {
            // The handler is attached only for a unit that is not yet a member, so registering a
            // unit twice subscribes it once, as RemoveUnit detaches it once.
            if (!_units.Contains(unit) && unit is IAgrRangeDamageSource agrRangeDamageSource)
            {
                agrRangeDamageSource.OnAttackTargetFound += UnitOnTargetFound;
            }
            // Re-registering an existing unit leaves both collections as they are but still raises
            // OnUpdated below.
            if(_units.Add(unit))
            {
                _aims.Add(unit);
            }

            if (_headUnit == null)
            {
                TryUpdateHeadUnit();
            }

            OnUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveUnit(IUnit unit)
        {
            // The handler is detached even for a unit that was never a member; removing a handler
            // that is not attached does nothing in C#.
            if(unit is IAgrRangeDamageSource agrRangeDamageSource)
            {
                agrRangeDamageSource.OnAttackTargetFound -= UnitOnTargetFound;
            }
            if (_units.Remove(unit))
            {
                _aims.Remove(unit);
                // A new head is picked only when the head itself left, and the old head is
                // unmarked first so the mark moves rather than spreading.
                if (_headUnit == unit)
                {
                    _headUnit.StopBeingContractHeadTarget();
                    TryUpdateHeadUnit();
                }
            }

            // This check runs whether or not the unit was a member, so every removal that leaves
            // the squad empty finishes the contract and raises OnDismissed.
            if (IsEmpty)
            {
                _contract?.Finish();
                _contract = null;
                OnDismissed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetContract(IContract contract)
        {
            _contract = contract;
            // With no head yet, nothing is marked here; the next RegisterUnit calls
            // TryUpdateHeadUnit, which marks the head because the contract is now set.
            _headUnit?.SetAsContractHeadTarget();
        }

        private void TryUpdateHeadUnit()
        {
            if (_units.Count == 0)
            {
                _headUnit = null;
                return;
            }
            
            _headUnit = _units.First();

            if (_contract != null)
            {
                _headUnit.SetAsContractHeadTarget();
            }
        }

        private void UnitOnTargetFound(object sender, Orx.Core.Domain.EventArguments.AttackTargetFoundEventArgs e)
        {
            var target = e.Target.Squad;
            // Example: the aim is squad X and a member reports a target in X, so nothing changes;
            // a target in squad Y replaces the aim with Y.
            if (_currentTargetSquad != null && _currentTargetSquad.Id == target.Id)
            {
                return;
            }
            SetAim(target);
        }
        
        private void SetAim(ISquad newTargetSquad)
        {
            ClearAim();

            _currentTargetSquad = newTargetSquad;

            // ClearAim above has removed the old subscription, so only one target squad holds this
            // handler at a time.
            _currentTargetSquad.OnDismissed += CurrentTargetSquadOnDismissed;
                
            foreach (var unit in _units)
            {
                if (unit is IAgrRangeDamageSource agrRangeDamageSource)
                {
                    agrRangeDamageSource.SetEnemySquad(newTargetSquad);
                }
            }
        }

        private void CurrentTargetSquadOnDismissed(object sender, EventArgs eventArgs)
        {
            // With the aim cleared, the next target any member reports sets a fresh aim.
            ClearAim();
        }

        private void ClearAim()
        {
            if (_currentTargetSquad != null)
            {
                _currentTargetSquad.OnDismissed -= CurrentTargetSquadOnDismissed;
                _currentTargetSquad = null;
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Unsubscribing stops the target squad's OnDismissed from calling back into this
            // disposed squad.
            ClearAim();
        }
    }
}
