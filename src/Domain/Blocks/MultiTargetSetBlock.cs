/*
 * Keeps the Aims list of those parts in a fixed castle-part array that are currently alive, and
 * raises OnUpdated when that list changes. At construction it subscribes to each part's restore
 * and destroy events and adds the parts that are alive; Dispose removes those subscriptions from
 * every part in the array.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using System.Collections.Generic;
    using Orx.Core.Domain.Enums;
    using Orx.Core.Domain.Interfaces;

    public class MultiTargetSetBlock : IDisposable
    {
        public event EventHandler OnUpdated;

        public List<IAttackTarget> Aims => _aims;
        public bool IsEmpty => _aims.Count < 1;
        
        private readonly ICastlePart[] _allAims;
        private readonly List<IAttackTarget> _aims = new List<IAttackTarget>();

        public MultiTargetSetBlock(ICastlePart[] aims)
        {
            _allAims = aims;

            foreach (var attackTarget in _allAims)
            {
                attackTarget.OnRestored += AttackTargetOnRestored;
                attackTarget.OnDestroyed += AttackTargetOnDestroyed;
                
                // Only parts alive at construction start in the list; the others join when their
                // restore event fires.
                if (attackTarget.AliveState == AliveState.Alive)
                {
                    AddPart(attackTarget);
                }
            }
        }

        private void AttackTargetOnRestored(object sender, EventArgs e)
        {
            AddPart(sender as IAttackTarget);
        }

        private void AttackTargetOnDestroyed(object sender, EventArgs e)
        {
            RemovePart(sender as IAttackTarget);
        }

        private void AddPart(IAttackTarget unit)
        {
            _aims.Add(unit);
            OnUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void RemovePart(IAttackTarget unit)
        {
            _aims.Remove(unit);
            // No OnUpdated is raised when the last part is removed, so listeners see the empty
            // state only through IsEmpty.
            if (_aims.Count > 0)
            {
                OnUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            foreach (var attackTarget in _allAims)
            {
                attackTarget.OnRestored -= AttackTargetOnRestored;
                attackTarget.OnDestroyed -= AttackTargetOnDestroyed;
            }
        }
    }
}
