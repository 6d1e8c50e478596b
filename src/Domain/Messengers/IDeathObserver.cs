using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Collects the IDs of units that died during the current tick.
    /// </summary>
    public interface IDeathObserver
    {
        /// <summary> Умершие юниты в текущем такте </summary>
        HashSet<Guid> DeadPerTickIds { get; }
        
        /// <summary>
        /// The set ignores duplicates, so adding the same ID twice in one tick has no effect.
        /// </summary>
        void Add(Guid id);
        /// <summary>
        /// Meant to be called between ticks so that deaths do not carry over into the next one.
        /// </summary>
        void ResetCache();
    }
}
