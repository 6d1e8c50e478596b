/*
 * Holds consumers for one argument type with deferred changes: Register and Remove only queue the
 * consumer, and ResetCache folds the queues into the live set that Invoke walks, skipping
 * consumers marked as disposing.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    public class HashSetEventHandler<TEventArgs> where TEventArgs : IEventArgs
    {
        private readonly HashSet<IConsumer<TEventArgs>> _consumers =
            new HashSet<IConsumer<TEventArgs>>(new EntityEqualityComparer<IConsumer<TEventArgs>>());

        private readonly HashSet<IConsumer<TEventArgs>> _consumersToAdd =
            new HashSet<IConsumer<TEventArgs>>(new EntityEqualityComparer<IConsumer<TEventArgs>>());

        private readonly HashSet<IConsumer<TEventArgs>> _consumersToRemove =
            new HashSet<IConsumer<TEventArgs>>(new EntityEqualityComparer<IConsumer<TEventArgs>>());

        public void Register(IConsumer<TEventArgs> consumer)
        {
            _consumersToAdd.Add(consumer);
        }

        public void Remove(IConsumer<TEventArgs> consumer)
        {
            // A removal does not cancel a pending registration; both queues are kept until the
            // next flush.
            _consumersToRemove.Add(consumer);
        }

        public void Invoke(TEventArgs eventArgs)
        {
            foreach (var consumer in _consumers)
            {
                if (!consumer.IsDisposing)
                {
                    consumer.Consume(eventArgs);
                }
            }
        }

        public void ResetCache()
        {
            _consumers.UnionWith(_consumersToAdd);
            _consumersToAdd.Clear();

            // Removals are applied after additions, so a consumer registered and removed in the
            // same interval, in either order, ends up absent.
            _consumers.ExceptWith(_consumersToRemove);
            _consumersToRemove.Clear();
        }
    }
}
