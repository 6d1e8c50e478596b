/*
 * Gathers the ids of entities reported dead into a set, collapsing duplicates, until ResetCache
 * empties it.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers
{
    public class DeathObserver : IDeathObserver
    {
        public HashSet<Guid> DeadPerTickIds { get; } = new HashSet<Guid>();

        public void Add(Guid id)
        {
            DeadPerTickIds.Add(id);
        }

        public void ResetCache()
        {
            DeadPerTickIds.Clear();
        }
    }
}
