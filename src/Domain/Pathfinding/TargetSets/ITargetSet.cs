using System;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Pathfinding.TargetSets
{
    /// <summary>
    /// A disposable set of aims that raises an event when it changes.
    /// </summary>
    public interface ITargetSet : IEntity, IDisposable
    {
        List<IAttackTarget> Aims { get; }

        /// <summary> Цели недостижимы - чистое поле или все цели недоступны в данный момент </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Raised when the set changes.
        /// </summary>
        event EventHandler OnUpdated;
    }
}
