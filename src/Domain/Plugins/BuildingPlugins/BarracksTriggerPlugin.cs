/*
 * Summons units into the influence zone that contains this building, once that zone holds at least
 * one barracks. The constructor tries this at once. If the building has no zone yet, or its zone
 * has no barracks, the plugin marks itself inactive and subscribes to influence-zone updates. It
 * retries on every update and unsubscribes after the first success. The IsActive setter tells the
 * building about activation changes, and Disposed drops the subscription.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class BarracksTriggerPlugin : BaseEntity, IBarracksTriggerPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly IBuilding _building;
        private readonly int _summonCount;
        private readonly Point _location;
        public Point Location => _location;

        /// <summary>
        /// The building is notified only on a real change of value. Setting the value it already
        /// holds does nothing.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            private set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    if (_isActive)
                    {
                        _building.PluginActivated();
                    }
                    else
                    {
                        _building.PluginDeactivated();
                    }
                }
            }
        }

        /// <summary>
        /// Starts true, so a trigger that succeeds in the constructor never calls PluginActivated.
        /// A failed first attempt calls PluginDeactivated, and a later success then calls
        /// PluginActivated.
        /// </summary>
        private bool _isActive = true;
        
        public BarracksTriggerPlugin(PluginModel pluginModel, IBuilding building, MissionMessenger missionMessenger, IMissionDataManager missionDataManager)
        {
            _building = building;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            // A value that is not an integer stops construction with an ApplicationException that
            // names this plugin type.
            if (!int.TryParse(pluginModel.Settings["SummonCount"], out var summonCount))
            {
                throw new System.ApplicationException($"Plugin {GetType().Name} requires 'SummonCount'!");
            }
            _summonCount = summonCount;
            _location = building.Location;

            // The event handler is attached only when this first attempt fails, so a plugin that
            // triggers at once never listens for zone updates.
            if (!TryTrigger())
            {
                IsActive = false;
                _missionMessenger.OnInfluenceZoneUpdated += OnZoneChanged;
            }
        }

        public bool TryTrigger()
        {
            var triggered = false;
            var zone = _missionDataManager.InfluenceZones.GetZoneByLocation(_location);
            if (zone != null)
            {
                // Counts every building in the zone that reports IsBarracks, so a single barracks
                // anywhere in the zone is enough to trigger.
                var barracksCount = _missionDataManager.Buildings.Values
                    .Count(x => x.IsBarracks && zone.Contains(x.Location));
                if (barracksCount > 0)
                {
                    triggered = true;
                    Trigger(zone);
                }
            }
            return triggered;
        }

        private void Trigger(HashSet<Point> zone)
        {
            _missionMessenger.TriggerBarracks(zone, _summonCount, _location);
            IsActive = true;
        }

        /// <summary>
        /// Runs on each influence-zone update until a trigger succeeds; after that the handler
        /// removes itself, so the summon happens once through this path.
        /// </summary>
        private void OnZoneChanged(object sender, System.EventArgs eventArgs)
        {
            if (TryTrigger())
            {
                _missionMessenger.OnInfluenceZoneUpdated -= OnZoneChanged;    
            }
        }

        /// <summary>
        /// Unsubscribing here covers a plugin that is disposed while still waiting for a zone
        /// update.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnInfluenceZoneUpdated -= OnZoneChanged;
        }
    }
}
