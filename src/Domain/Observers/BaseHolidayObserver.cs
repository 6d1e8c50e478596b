/*
 * Base for observers that recompute a holiday effect on a mission ResetCacheTick when their
 * providers changed or a reset was requested; subclasses supply Recalculate.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Observers
{
    public abstract class BaseHolidayObserver<T> : BaseEntity, IHolidayObserver, IConsumer<ResetCacheTickEventArgs, MissionEvent> where T : IEntity
    {
        public ObserverCollection<T> Providers { get; } = new ObserverCollection<T>();

        private readonly MissionMessenger _missionMessenger;
        
        private bool _cacheResetRequired;

        protected BaseHolidayObserver(MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            missionMessenger.Register<ResetCacheTickEventArgs>(MissionEvent.ResetCacheTick, this);
        }

        public void RequestCacheReset()
        {
            _cacheResetRequired = true;
        }

        /// <summary>
        /// TryResetCache runs first on every tick, even when a reset was already requested, and the
        /// request flag is cleared only after Recalculate has run.
        /// </summary>
        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (Providers.TryResetCache() ||
                _cacheResetRequired)
            {
                Recalculate();
                _cacheResetRequired = false;
            }
        }

        protected abstract void Recalculate();

        protected override void Disposed()
        {
            base.Disposed();
            
            // Unregistering keeps a disposed observer from receiving further ticks.
            _missionMessenger.Remove(MissionEvent.ResetCacheTick, this);
        }
    }
}
