/*
 * Adds a perk to the world while at least one camp sits inside a square range around a building
 * and the building is alive. Camps in range are found first by scanning mission camps and Boreal
 * camps. After that the set is updated from the messenger's camp-added and camp-moved events.
 * Building destruction forces the plugin inactive, and restoration reactivates it from the current
 * set. The IsActive setter acts only on a change, calling the building hooks and adding or
 * removing the perk.
 */
using System;
using Orx.Core.Common;
using System.Linq;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Interfaces;
using System.Collections.Generic;
using Orx.Core.Domain.Services;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class RoofPlugin : BaseEntity, IActivePlugin
    {
        private readonly WorldService _worldService;
        private readonly MissionMessenger _missionMessenger;
        private readonly ITileBuilding _building;
        private readonly HashSet<ICamp> _currentCampInRange;
        /// <summary>
        /// Computed once from the building location and range; every in-range test checks camp
        /// locations against this array.
        /// </summary>
        private readonly Point[] _rangePoints;
        /// <summary>
        /// One perk instance is kept, so RemovePerk targets the same object that AddPerk added.
        /// </summary>
        private readonly Perk _goldBonusPerk;

        private bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            private set
            {
                // Repeated assignments of the same value do nothing, so the perk is added once per
                // activation, not once per event.
                if (_isActive == value)
                    return;

                _isActive = value;
                if (_isActive)
                {
                    _building.PluginActivated();
                    _worldService.World.AddPerk(_goldBonusPerk);
                }
                else
                {
                    _building.PluginDeactivated();
                    _worldService.World.RemovePerk(_goldBonusPerk);
                }
            }
        }

        public RoofPlugin(GameData.Models.PluginModel pluginModel, ITileBuilding building,
            MissionMessenger missionMessenger, WorldService worldService, IPerkService perkService,
            IMissionDataManager missionDataManager, WarriorService warriorService)
        {
            _missionMessenger = missionMessenger;
            _worldService = worldService;
            _worldService = worldService;
            _building = building;

            _missionMessenger.OnCampAdded += CheckAddedCamp;
            _missionMessenger.OnCampMoved += CheckMovedCamp;
            _building.OnDestroyed += BuildingOnOnDestroyed;
            _building.OnRestored += BuildingOnOnRestored;

            var perkCode = pluginModel.Settings["PerkCode"];
            _goldBonusPerk = perkService.GetPerk(perkCode);

            var range = int.Parse(pluginModel.Settings["Range"]);
            _rangePoints = _building.Location.GetSquareRange(range, true);
            // The initial scan covers camps that existed before the plugin; later camps arrive
            // through events.
            _currentCampInRange = GetCampsInRange(missionDataManager, warriorService);
            // True here fires the activation hooks at once; false is a no-op because _isActive
            // starts false.
            IsActive = _currentCampInRange.Any();
        }

        private HashSet<ICamp> GetCampsInRange(IMissionDataManager missionDataManager, WarriorService warriorService)
        {
            var currentCampInRange = new HashSet<ICamp>();

            foreach (var camp in missionDataManager.Camps)
            {
                if (_rangePoints.Contains(camp.Value.Location))
                    currentCampInRange.Add(camp.Value);
            }

            foreach (var camp in warriorService.BorealCamps)
            {
                if (_rangePoints.Contains(camp.Value.Location))
                    currentCampInRange.Add(camp.Value);
            }

            return currentCampInRange;
        }

        private void BuildingOnOnRestored(object sender, EventArgs e)
        {
            IsActive = _currentCampInRange.Any();
        }

        private void BuildingOnOnDestroyed(object sender, EventArgs e)
        {
            IsActive = false;
        }

        /// <summary>
        /// Drops every tracked camp that has left the range, then adds the moved camp if it is now
        /// inside. For example, if the only camp moves out, the set empties and the plugin
        /// deactivates.
        /// </summary>
        private void CheckMovedCamp(object sender, CampMovedEventArgs e)
        {
            UpdateCurrentCampsInRange();
            TryAddCamp(e.Camp);

            // While the building is not alive, only the set is updated, so OnRestored later works
            // from current positions.
            if (_building.AliveState == Enums.AliveState.Alive)
                IsActive = _currentCampInRange.Any();
        }

        /// <summary>
        /// A new camp can only add to the set, so no removal pass is needed here.
        /// </summary>
        private void CheckAddedCamp(object sender, CampAddedEventArgs e)
        {
            TryAddCamp(e.Camp);

            if (_building.AliveState == Enums.AliveState.Alive)
                IsActive = _currentCampInRange.Any();
        }

        private void UpdateCurrentCampsInRange()
        {
            // Enumerates a snapshot, because removing from a HashSet while enumerating it throws
            // InvalidOperationException.
            foreach (var camp in _currentCampInRange.ToArray())
            {
                if (!_rangePoints.Contains(camp.Location))
                    _currentCampInRange.Remove(camp);
            }
        }

        private void TryAddCamp(ICamp camp)
        {
            if (_rangePoints.Contains(camp.Location))
                _currentCampInRange.Add(camp);
        }

        /// <summary>
        /// Unsubscribes all four handlers that the constructor attached.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnCampAdded -= CheckAddedCamp;
            _missionMessenger.OnCampMoved -= CheckMovedCamp;
            _building.OnDestroyed -= BuildingOnOnDestroyed;
            _building.OnRestored -= BuildingOnOnRestored;
        }
    }
}
