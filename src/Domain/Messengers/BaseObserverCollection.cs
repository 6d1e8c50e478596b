/*
 * Keeps a list of entities whose changes are staged and applied later. Register and Remove only
 * record pending additions and removals in two id-compared sets. TryResetCache then applies them
 * to the Entities list in one batch and tells subclasses through OnCacheInvalidated. Between
 * resets, Entities does not change, so it can be iterated while changes are being queued.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public abstract class BaseObserverCollection<T> : IObserverCollection<T> where T: IEntity
    {
        private readonly List<T> _entities = new List<T>();
        /// <summary>
        /// The pending-add and pending-remove sets never share an entity: Register and Remove each
        /// cancel the opposite pending entry before adding their own.
        /// </summary>
        private readonly HashSet<T> _entitiesToAdd = new HashSet<T>(new EntityEqualityComparer<T>());
        private readonly HashSet<T> _entitiesToRemove = new HashSet<T>(new EntityEqualityComparer<T>());
        
        public List<T> Entities => _entities;
        
        /// <summary>
        /// Applies all pending changes and returns whether anything changed; the hook runs at most
        /// once per call, and only when something changed.
        /// </summary>
        public bool TryResetCache()
        {
            var isChanged = false;
            if (_entitiesToAdd.Count > 0)
            {
                foreach (var entityToAdd in _entitiesToAdd)
                {
                    _entities.Add(entityToAdd);
                }
                _entitiesToAdd.Clear();
                isChanged = true;
            }
            if (_entitiesToRemove.Count > 0)
            {
                foreach (var entityToRemove in _entitiesToRemove)
                {
                    _entities.Remove(entityToRemove);
                }
                _entitiesToRemove.Clear();
                isChanged = true;
            }

            if (isChanged)
            {
                OnCacheInvalidated();
            }

            return isChanged;
        }

        /// <summary>
        /// If the entity was pending removal, that removal is cancelled and nothing is added, so
        /// Remove(a) then Register(a) before a reset is a no-op.
        /// </summary>
        public void Register(T entity)
        {
            if (!_entitiesToRemove.Remove(entity))
            {
                _entitiesToAdd.Add(entity);
            }
        }

        /// <summary>
        /// Cancels a pending addition if there is one, so Register(a) then Remove(a) before a reset
        /// leaves the list unchanged.
        /// </summary>
        public void Remove(T entity)
        {
            if (!_entitiesToAdd.Remove(entity))
            {
                _entitiesToRemove.Add(entity);
            }
        }

        protected virtual void OnCacheInvalidated()
        {
        }
    }
}
