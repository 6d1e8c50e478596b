/*
 * Computes and tracks the set of map points that a building affects with its perk or buff, and
 * raises OnAreaEffectChanged with the removed and added points whenever that set changes. The
 * constructor picks the effect. A perk code yields the perk's locations and, depending on the perk
 * category, a subscription to influence-zone updates or to road completion. The buff code is
 * checked afterwards, so when both codes are set the buff's locations and effect overwrite the
 * perk's. The handlers recompute the locations and diff the old and new sets, and Dispose detaches
 * both messenger handlers.
 */
namespace Orx.Core.Domain.Blocks
{
    using System;
    using System.Collections.Generic;
    using Orx.Core.Common;
    using Orx.Core.Domain.EventArguments;
    using Orx.Core.Domain.Environments;
    using Orx.Core.Domain.Helpers;
    using Orx.Core.Domain.Interfaces;
    using Orx.Core.Domain.Messengers;
    using Orx.Core.Domain.Services;
    using Orx.Core.GameData.Enums;

    public class AreaEffectProviderBlock : IDisposable
    {
        public AreaEffect AreaEffect { get; }
        /// <summary>
        /// Null when neither code is set or when the perk helper returns null; the diff logic
        /// treats null as having no points.
        /// </summary>
        public HashSet<Point> AreaEffectLocations { get; private set; }

        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly IBuilding _building;

        public event EventHandler<LocationsChangedEventArgs> OnAreaEffectChanged;

        public AreaEffectProviderBlock(IBuilding building, IMissionDataManager missionDataManager, IPerkService perkService, MissionMessenger missionMessenger)
        {
            _building = building;
            AreaEffectLocations = null;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;

            if (!string.IsNullOrEmpty(_building.BuildingModel.AreaEffectPerkCode))
            {
                // Building can provide Perk on AreaEffectLocations
                var perk = perkService.GetPerk(_building.BuildingModel.AreaEffectPerkCode);
                AreaEffectLocations = AreaEffectHelper.GetPerkAreaEffectLocations(_building.Location, _building.BuildingModel.AreaEffectPerkCode, _missionDataManager);
                if (perk.PerkCategory == PerkCategory.Zone)
                {
                    // Locations changed if Influence Zone improved
                    _missionMessenger.OnInfluenceZoneUpdated += InfluenceZoneUpdated;
                }
                else if (perk.PerkCategory == PerkCategory.Road && AreaEffectLocations == null)
                {
                    // Locations changed if Road is completed
                    _missionMessenger.OnRoadCompleted += OnRoadCompleted;
                }

                this.AreaEffect = new AreaEffect(perk);
            }
            // Checked after the perk branch, so a buff code replaces both AreaEffectLocations and
            // AreaEffect set from a perk code.
            if (!string.IsNullOrEmpty(_building.BuildingModel.AreaEffectBuffCode))
            {
                AreaEffectLocations = AreaEffectHelper.GetBuffAreaEffectLocations(_building.Location, _building.BuildingModel);
                this.AreaEffect = new AreaEffect(_building.BuildingModel.AreaEffectBuffCode);
            }
        }

        /// <summary>
        /// Recomputes the perk locations after an influence-zone update and raises the event only
        /// when the set really differs.
        /// </summary>
        private void InfluenceZoneUpdated(object sender, EventArgs e)
        {
            var oldAreaEffectLocations = AreaEffectLocations;
            AreaEffectLocations = AreaEffectHelper.GetPerkAreaEffectLocations(_building
                .Location, _building.BuildingModel.AreaEffectPerkCode, _missionDataManager);

            // Covers the same reference (including both null) and equal contents; SetEquals is
            // reached only when both sets are non-null.
            if (oldAreaEffectLocations == AreaEffectLocations || (oldAreaEffectLocations != null && AreaEffectLocations != null && oldAreaEffectLocations.SetEquals(AreaEffectLocations)))
            {
                return;
            }
            // Old minus new gives the points to remove, and new minus old the points to add. For
            // example, old {A,B} and new {B,C} give remove {A} and add {C}. With old null, remove
            // is null and add is a copy of the new set.
            var locationsToRemove = GetLocationsDifference(oldAreaEffectLocations, AreaEffectLocations);
            var locationsToAdd = GetLocationsDifference(AreaEffectLocations, oldAreaEffectLocations);
            OnAreaEffectChanged?.Invoke(_building, new LocationsChangedEventArgs(locationsToRemove, locationsToAdd));

        }

        /// <summary>
        /// Reacts only to a road that passes through the building's location, then unsubscribes so
        /// that later roads are ignored.
        /// </summary>
        private void OnRoadCompleted(object sender, RoadCompletedEventArgs eventArgs)
        {
            if (eventArgs.Road.Locations.Contains(_building.Location))
            {
                _missionMessenger.OnRoadCompleted -= OnRoadCompleted;
                var oldAreaEffectLocations = AreaEffectLocations;
                // Adopts the completed road's own location set as the affected area.
                AreaEffectLocations = eventArgs.Road.Locations;

                var locationsToRemove = GetLocationsDifference(oldAreaEffectLocations, AreaEffectLocations);
                var locationsToAdd = GetLocationsDifference(AreaEffectLocations, oldAreaEffectLocations);
                OnAreaEffectChanged?.Invoke(_building, new LocationsChangedEventArgs(locationsToRemove, locationsToAdd));
            }
        }

        /// <summary>
        /// Returns left minus right as a new set without modifying either input: null when left is
        /// null, and a full copy of left when right is null.
        /// </summary>
        private HashSet<Point> GetLocationsDifference(HashSet<Point> leftLocations, HashSet<Point> rightLocations)
        {
            HashSet<Point> result = null;
            if (leftLocations != null)
            {
                result = new HashSet<Point>(leftLocations);
                if (rightLocations != null)
                {
                    result.ExceptWith(rightLocations);
                }
            }

            return result;
        }

        /// <summary>
        /// Both handlers are detached whichever one was attached; removing a handler that was never
        /// added has no effect on a C# event.
        /// </summary>
        public void Dispose()
        {
            _missionMessenger.OnInfluenceZoneUpdated -= InfluenceZoneUpdated;
            _missionMessenger.OnRoadCompleted -= OnRoadCompleted;
        }
    }
}
