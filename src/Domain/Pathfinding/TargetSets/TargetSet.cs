/*
 * Mutable list of attack targets. It raises OnUpdated when a target is added, when a moving target
 * changes cell, or when a removal leaves targets behind. Removing the last target only sets
 * IsEmpty and raises no event. Moving targets are subscribed on add and unsubscribed on removal
 * and on disposal.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Pathfinding.TargetSets
{
    public class TargetSet : BaseEntity, ITargetSet
    {
        /// <summary>
        /// Starts true and turns false on the first Add. It becomes true again only when a Remove
        /// leaves the list empty.
        /// </summary>
        private bool _isEmpty  = true;

        private readonly List<IAttackTarget> _aims = new List<IAttackTarget>();

        public List<IAttackTarget> Aims
        {
            get { return _aims; }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        public event EventHandler OnUpdated;

        public TargetSet(IEnumerable<IAttackTarget> aims)
        {
            // Events raised here reach no handler, since none can be attached before construction
            // ends.
            foreach (var target in aims)
            {
                Add(target);
            }
        }

        /// <summary>
        /// Duplicates are allowed; adding the same moving target twice subscribes its handler
        /// twice.
        /// </summary>
        public void Add(IAttackTarget target)
        {
            AddTargetInner(target);
            OnUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(IAttackTarget target)
        {
            // List.Remove drops one occurrence, so a target added twice stays in the list with one
            // subscription left.
            if (_aims.Remove(target) && target is IMovingEntity removedMovingEntity)
            {
                removedMovingEntity.OnCellChanged -= TargetOnCellChanged;
            }

            // Raised even when the target was not in the list, as long as other targets remain.
            if (_aims.Count > 0)
            {
                OnUpdated?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                _isEmpty = true;
            }
        }

        private void AddTargetInner(IAttackTarget target)
        {
            _aims.Add(target);
            _isEmpty = false;

            if (target is IMovingEntity movingEntity)
            {
                movingEntity.OnCellChanged += TargetOnCellChanged;
            }
        }

        private void TargetOnCellChanged(object sender, CellChangedEventArgs eventArgs)
        {
            OnUpdated?.Invoke(this, EventArgs.Empty);
        }

        protected override void Disposed()
        {
            base.Disposed();

            foreach (var aim in _aims)
            {
                if (aim is IMovingEntity movingEntity)
                {
                    movingEntity.OnCellChanged -= TargetOnCellChanged;
                }
            }
            _aims.Clear();
        }
    }
}
