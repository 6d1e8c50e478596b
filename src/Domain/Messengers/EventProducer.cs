/*
 * Keeps a set of consumers for one argument type and calls each on Invoke; Add and Remove change
 * the set immediately, so they must not run while Invoke is enumerating, or the HashSet
 * enumeration throws.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;

namespace Orx.Core.Domain.Messengers
{
    public class EventProducer<TEventArgs> where TEventArgs : IMissionEventArgs
    {
        private readonly HashSet<IMissionEventConsumer<TEventArgs>> _consumers =
            new HashSet<IMissionEventConsumer<TEventArgs>>(new EntityEqualityComparer<IMissionEventConsumer<TEventArgs>>());

        public void Add(IMissionEventConsumer<TEventArgs> consumer)
        {
            _consumers.Add(consumer);
        }

        public void Remove(IMissionEventConsumer<TEventArgs> consumer)
        {
            _consumers.Remove(consumer);
        }

        public void Invoke(TEventArgs args)
        {
            foreach (var consumer in _consumers)
            {
                consumer.Consume(args);
            }
        }
    }
}
