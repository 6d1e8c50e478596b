/*
 * Registry of entities exposed as a list, with register, remove and a cache reset that returns a
 * bool.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers
{
    public interface IObserverCollection<T>
    {
        List<T> Entities { get; }

        bool TryResetCache();

        void Register(T entity);

        void Remove(T entity);
    }
}
