/*
 * Maintains three lists of per-tick consumers (general, targeting and path recalculation) plus a
 * berserk unit collection, all exposed for the tick driver to iterate. Each list has its own
 * pending add and remove sets; the Register and Remove methods only touch those sets, and
 * ResetCache applies them, so the lists stay unchanged while a tick iterates them. A register and
 * a remove of the same consumer before a flush cancel each other, leaving the lists as they were.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Messengers
{
    public class TickObserver : ITickObserver
    {
        private readonly List<ITickConsumer> _tickConsumers = new List<ITickConsumer>();
        /// <summary>
        /// Pending sets use EntityEqualityComparer, so a consumer is queued at most once per set;
        /// the lists themselves have no such check.
        /// </summary>
        private readonly HashSet<ITickConsumer> _tickConsumersToAdd = new HashSet<ITickConsumer>(new EntityEqualityComparer());
        private readonly HashSet<ITickConsumer> _tickConsumersToRemove = new HashSet<ITickConsumer>(new EntityEqualityComparer());

        private readonly List<ITargetingTickConsumer> _targetingTickConsumers = new List<ITargetingTickConsumer>();
        private readonly HashSet<ITargetingTickConsumer> _targetingTickConsumersToAdd = new HashSet<ITargetingTickConsumer>(new EntityEqualityComparer());
        private readonly HashSet<ITargetingTickConsumer> _targetingTickConsumersToRemove = new HashSet<ITargetingTickConsumer>(new EntityEqualityComparer());

        private readonly List<IRecalculatePathTickConsumer> _recalculatePathTickConsumers = new List<IRecalculatePathTickConsumer>();
        private readonly HashSet<IRecalculatePathTickConsumer> _recalculatePathTickConsumersToAdd = new HashSet<IRecalculatePathTickConsumer>(new EntityEqualityComparer());
        private readonly HashSet<IRecalculatePathTickConsumer> _recalculatePathTickConsumersToRemove = new HashSet<IRecalculatePathTickConsumer>(new EntityEqualityComparer());

        public List<ITickConsumer> TickConsumers => _tickConsumers;

        public List<ITargetingTickConsumer> TargetingTickConsumers => _targetingTickConsumers;

        public List<IRecalculatePathTickConsumer> RecalculatePathTickConsumers => _recalculatePathTickConsumers;

        public IObserverCollection<BerserkOrxUnit> ActiveBerserkOrxUnitCollection { get; } = new ObserverCollection<BerserkOrxUnit>();

        public void ResetCache()
        {
            // The berserk unit collection is flushed through its own TryResetCache before the
            // three lists.
            ActiveBerserkOrxUnitCollection.TryResetCache();

            // The Count checks only skip enumerating and clearing empty queues.
            if (_tickConsumersToAdd.Count > 0)
            {
                foreach (var tickConsumer in _tickConsumersToAdd)
                {
                    // List.Add does not check for presence, so a consumer already in the list and
                    // registered again is added a second time.
                    _tickConsumers.Add(tickConsumer);
                }

                _tickConsumersToAdd.Clear();
            }

            if (_tickConsumersToRemove.Count > 0)
            {
                foreach (var tickConsumer in _tickConsumersToRemove)
                {
                    // List.Remove drops only the first matching entry, ignores a consumer not in
                    // the list, and compares with the consumer's own Equals rather than the
                    // pending sets' comparer.
                    _tickConsumers.Remove(tickConsumer);
                }

                _tickConsumersToRemove.Clear();
            }

            // The same add-then-remove order applies to targeting consumers here and to path
            // recalculation consumers below.
            if (_targetingTickConsumersToAdd.Count > 0)
            {
                foreach (var targetingConsumer in _targetingTickConsumersToAdd)
                {
                    _targetingTickConsumers.Add(targetingConsumer);
                }

                _targetingTickConsumersToAdd.Clear();
            }

            if (_targetingTickConsumersToRemove.Count > 0)
            {
                foreach (var targetingConsumer in _targetingTickConsumersToRemove)
                {
                    _targetingTickConsumers.Remove(targetingConsumer);
                }

                _targetingTickConsumersToRemove.Clear();
            }

            if (_recalculatePathTickConsumersToAdd.Count > 0)
            {
                foreach (var recalculatePathConsumer in _recalculatePathTickConsumersToAdd)
                {
                    _recalculatePathTickConsumers.Add(recalculatePathConsumer);
                }

                _recalculatePathTickConsumersToAdd.Clear();
            }

            if (_recalculatePathTickConsumersToRemove.Count > 0)
            {
                foreach (var recalculatePathConsumer in _recalculatePathTickConsumersToRemove)
                {
                    _recalculatePathTickConsumers.Remove(recalculatePathConsumer);
                }

                _recalculatePathTickConsumersToRemove.Clear();
            }
        }

        public void RegisterTickConsumer(ITickConsumer consumer)
        {
            // If a removal of this consumer is pending, registering cancels it and the consumer
            // stays in the list; otherwise it is queued for addition.
            if (!_tickConsumersToRemove.Remove(consumer))
            {
                _tickConsumersToAdd.Add(consumer);
            }
        }

        public void RemoveTickConsumer(ITickConsumer consumer)
        {
            // A pending addition is cancelled instead of queuing a removal, so the consumer never
            // enters the list.
            if (!_tickConsumersToAdd.Remove(consumer))
            {
                _tickConsumersToRemove.Add(consumer);
            }
        }

        public void RegisterTargetingTickConsumer(ITargetingTickConsumer consumer)
        {
            if (!_targetingTickConsumersToRemove.Remove(consumer))
            {
                _targetingTickConsumersToAdd.Add(consumer);
            }
        }

        public void RemoveTargetingTickConsumer(ITargetingTickConsumer consumer)
        {
            if (!_targetingTickConsumersToAdd.Remove(consumer))
            {
                _targetingTickConsumersToRemove.Add(consumer);
            }
        }

        public void RegisterRecalculatePathTickConsumer(IRecalculatePathTickConsumer consumer)
        {
            if (!_recalculatePathTickConsumersToRemove.Remove(consumer))
            {
                _recalculatePathTickConsumersToAdd.Add(consumer);
            }
        }

        public void RemoveRecalculatePathTickConsumer(IRecalculatePathTickConsumer consumer)
        {
            if (!_recalculatePathTickConsumersToAdd.Remove(consumer))
            {
                _recalculatePathTickConsumersToRemove.Add(consumer);
            }
        }
    }
}
