/*
 * Routes typed event arguments to consumers grouped by event, one slot per enum member, with
 * GetIndex mapping an event to its slot. Register and Remove never touch the live sets; they queue
 * changes that ResetCache applies, so consumers can subscribe or unsubscribe while Invoke is
 * enumerating. A change made between two ResetCache calls takes effect only after the next one.
 */
using Orx.Core.Domain.EqualityComparers;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers
{
    public abstract class BaseMessenger<TEventEnum> : IMessenger<TEventEnum> where TEventEnum : Enum
    {
        private readonly int _maxEventCount;
        private readonly HashSet<IDisposableConsumer>[] _consumers;
        private readonly HashSet<IDisposableConsumer>[] _consumersToAdd;
        private readonly HashSet<IDisposableConsumer>[] _consumersToRemove;

        protected BaseMessenger()
        {
            // One slot per enum name; GetIndex must return 0 to count-1 or the array access
            // throws.
            _maxEventCount = Enum.GetNames(typeof(TEventEnum)).Length;

            _consumers = new HashSet<IDisposableConsumer>[_maxEventCount];
            for (int i = 0; i < _maxEventCount; i++)
            {
                // Live sets compare with EntityEqualityComparer, while the pending sets below use
                // default equality.
                _consumers[i] = new HashSet<IDisposableConsumer>(new EntityEqualityComparer<IDisposableConsumer>());
            }
            
            _consumersToAdd = new HashSet<IDisposableConsumer>[_maxEventCount];
            for (int i = 0; i < _maxEventCount; i++)
            {
                _consumersToAdd[i] = new HashSet<IDisposableConsumer>();
            }
            
            _consumersToRemove = new HashSet<IDisposableConsumer>[_maxEventCount];
            for (int i = 0; i < _maxEventCount; i++)
            {
                _consumersToRemove[i] = new HashSet<IDisposableConsumer>();
            }
        }

        protected abstract int GetIndex(TEventEnum eventEnum);

        public void Register<TEventArgs>(TEventEnum eventEnum, IConsumer<TEventArgs, TEventEnum> consumer)
            where TEventArgs : IEventArgs<TEventEnum>
        {
            var index = GetIndex(eventEnum);
            var disposableConsumer = (IDisposableConsumer)consumer;
            // A consumer queued for removal and registered again before the flush just has its
            // removal cancelled, so it stays subscribed without being queued twice.
            if (!_consumersToRemove[index].Remove(disposableConsumer))
            {
                _consumersToAdd[index].Add(disposableConsumer);
            }
        }

       
        public void Remove(TEventEnum eventEnum, IDisposableConsumer consumer)
        {
            var index = GetIndex(eventEnum);
            // Removing a consumer whose add is still pending cancels the add, so it never reaches
            // the live set.
            if (!_consumersToAdd[index].Remove(consumer))
            {
                _consumersToRemove[index].Add(consumer);
            }
        }

        public void Invoke<TEventArgs>(TEventArgs eventArgs) where TEventArgs : IEventArgs<TEventEnum>
        {
            HashSet<IDisposableConsumer> consumers = _consumers[GetIndex(eventArgs.EventCode)];
            foreach (var consumer in consumers)
            {
                // Disposing consumers are skipped even before their removal is flushed; every live
                // consumer in this slot must implement IConsumer for this argument type, or the
                // cast throws.
                if (!consumer.IsDisposing)
                {
                    ((IConsumer<TEventArgs, TEventEnum>)consumer).Consume(eventArgs);
                }
            }
        }
        
        public virtual void ResetCache()
        {
            for (int i = 0; i < _maxEventCount; i++)
            {
                var tempConsumersToAdd = _consumersToAdd[i];
                // Adds are applied before removals; because Register and Remove cancel each other,
                // a consumer normally sits in at most one pending set per slot.
                _consumers[i].UnionWith(tempConsumersToAdd);
                tempConsumersToAdd.Clear();
                
                var tempConsumersToRemove = _consumersToRemove[i];
                _consumers[i].ExceptWith(tempConsumersToRemove);
                tempConsumersToRemove.Clear();
            }
        }
    }
}
