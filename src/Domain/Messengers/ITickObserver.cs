/*
 * Keeps three consumer lists, for main ticks, targeting ticks and path recalculation, each with
 * its own register and remove pair, plus an observer collection of active berserk Orx units and a
 * cache reset.
 */
using Orx.Core.Domain.Transactions;
using System.Collections.Generic;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Messengers
{
    public interface ITickObserver
    {
        /// <summary>
        /// The lists are exposed directly, so callers can change them without going through the
        /// register methods.
        /// </summary>
        List<ITickConsumer> TickConsumers { get; }
        List<ITargetingTickConsumer> TargetingTickConsumers { get; }
        List<IRecalculatePathTickConsumer> RecalculatePathTickConsumers { get; }

        IObserverCollection<BerserkOrxUnit> ActiveBerserkOrxUnitCollection { get; }

        void ResetCache();

        void RegisterTickConsumer(ITickConsumer consumer);

        void RemoveTickConsumer(ITickConsumer consumer);

        void RegisterTargetingTickConsumer(ITargetingTickConsumer consumer);

        void RemoveTargetingTickConsumer(ITargetingTickConsumer consumer);

        void RegisterRecalculatePathTickConsumer(IRecalculatePathTickConsumer consumer);

        void RemoveRecalculatePathTickConsumer(IRecalculatePathTickConsumer consumer);
    }
}
