/*
 * Tracks the neuro entities of a mission. On the next ResetCacheTick after the set changed, it
 * gives each entity the current entity count as its neuro multiplier and shows that count as a
 * dynamic mission status.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Observers
{
    public class NeuroObserver : BaseEntity, INeuroObserver, IConsumer<ResetCacheTickEventArgs, MissionEvent>
    {
        private const string NeuroCountStatusCode = "status_neuro_count";
        
        /// <summary>
        /// EntityEqualityComparer makes adding a present entity or removing an absent one a no-op
        /// that requests no update.
        /// </summary>
        private readonly HashSet<INeuroEntity> _entities = new HashSet<INeuroEntity>(new EntityEqualityComparer());
        private readonly StatusObserver _statusObserver;
        
        private bool _cacheResetRequired;
        private readonly string _statusCode;

        public int NeuroEntityCount { get; private set; }

        public NeuroObserver(MissionMessenger missionMessenger, StatusObserver statusObserver)
        {
            _statusObserver = statusObserver;
            
            _statusCode = NeuroCountStatusCode;

            missionMessenger.Register<ResetCacheTickEventArgs>(MissionEvent.ResetCacheTick, this);
        }

        public void AddNeuroEntity(INeuroEntity entity)
        {
            if (_entities.Add(entity))
            {
                _cacheResetRequired = true;
            }
        }

        public void RemoveNeuroEntity(INeuroEntity entity)
        {
            if (_entities.Remove(entity))
            {
                _cacheResetRequired = true;
            }
        }

        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (!_cacheResetRequired)
            {
                return;
            }

            // Every entity gets the same multiplier, the total count: with three entities each
            // receives 3.
            int count = _entities.Count;
            foreach (INeuroEntity entity in _entities)
            {
                entity.SetNeuroMultiplier(count);
            }

            // When an add and a remove in one tick leave the count the same, the status stays as
            // it was.
            if (count != NeuroEntityCount)
            {
                NeuroEntityCount = count;

                // A positive count updates the dynamic status value; a count of zero removes the
                // status instead.
                if (count > 0)
                {
                    _statusObserver.UpdateDynamicStatus(_statusCode, NeuroEntityCount);
                }
                else
                {
                    _statusObserver.RemoveMissionStatus(_statusCode, default(int?));
                }
            }

            // The flag is cleared only after a full update, so changes made between ticks are
            // batched into one pass.
            _cacheResetRequired = false;
        }
    }
}
