/*
 * Keeps one attack target in a one-slot Aims list that can be emptied and refilled. Destroyed and
 * Dispose remove the stored target and mark the set empty. Restored adds it back and raises
 * OnUpdated.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Blocks
{
    public class SingleTargetSetBlock : IDisposable
    {
        public event EventHandler OnUpdated;

        /// <summary>
        /// Capacity 1, since the set only ever tracks a single target.
        /// </summary>
        private readonly List<IAttackTarget> _aims = new(1);
        public List<IAttackTarget> Aims => _aims;

        public bool IsEmpty { get; private set; } = true;
        /// <summary>
        /// Kept through ClearAims, so Restored can re-add the same target later.
        /// </summary>
        private IAttackTarget _attackTarget;

        public SingleTargetSetBlock(IAttackTarget attackTarget)
        {
            AddTarget(attackTarget);
        }

        public void Restored()
        {
            AddTarget(_attackTarget);
            OnUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void Destroyed()
        {
            ClearAims();
        }

        private void AddTarget(IAttackTarget attackTarget)
        {
            _attackTarget = attackTarget;
            _aims.Add(attackTarget);
            IsEmpty = false;
        }

        private void ClearAims()
        {
            // Removes by reference to the stored target, leaving _attackTarget itself set.
            _aims.Remove(_attackTarget);
            IsEmpty = true;
        }

        public void Dispose()
        {
            ClearAims();
        }

    }
}
