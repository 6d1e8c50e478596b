/*
 * Keeps influence zones up to date from buildings and road parts that have a zone range. After
 * Start subscribes, each such entity adds the square of locations around it to the shared
 * influence locations. The zones are then rebuilt from all of those locations, and the messenger
 * is told whether the zone count changed. The same steps run again whenever the entity's range
 * changes.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using System;

namespace Orx.Core.Domain.Services
{
    public class ZoneService
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;

        public ZoneService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
        }

        public void Start()
        {
            _missionMessenger.OnBuildingAdded += OnBuildingAdded;
            _missionMessenger.OnRoadPartAdded += OnRoadPartAdded;
        }

        private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
        {
            if (eventArgs.Building is IEntityWithZoneRange entityWithZoneRange)
            {
                AddEntityWithZoneRange(entityWithZoneRange);
            }
        }

        private void OnRoadPartAdded(object sender, RoadPartAddedEventArgs eventArgs)
        {
            IEntityWithZoneRange entityWithZoneRange = eventArgs.RoadPart;
            if (entityWithZoneRange is not null)
            {
                AddEntityWithZoneRange(entityWithZoneRange);
            }
        }

        private void AddEntityWithZoneRange(IEntityWithZoneRange entityWithZoneRange)
        {
            // This subscription lets a later range change rerun UpdateZones for this entity.
            entityWithZoneRange.OnZoneRangeChanged += OnEntityZoneRangeChanged;
            UpdateZones(entityWithZoneRange);
        }

        private void OnEntityZoneRangeChanged(object sender, EventArgs e)
        {
            UpdateZones((IEntityWithZoneRange) sender);
        }

        private void UpdateZones(IEntityWithZoneRange entityWithZone)
        {
            var zoneRange = entityWithZone.ZoneRange;
            // A negative range adds no locations and sends no update.
            if (zoneRange < 0)
            {
                return;
            }
            
            var location = entityWithZone.Location;
            var locations = location.GetSquareRange(zoneRange, false);

            // UnionWith adds locations without removing any, so a smaller range leaves earlier
            // locations in place.
            _missionDataManager.InfluenceLocations.UnionWith(locations);

            var beforeCount = _missionDataManager.InfluenceZones.Items.Count;
            _missionDataManager.InfluenceZones.Set(ZoneHelper.GetZones(_missionDataManager.InfluenceLocations));
            // The flag reflects only the count. For example, a road joining two zones turns 2 into
            // 1 and gives true, while a zone that only grows gives false.
            var isInfluenceZoneCountChanged = beforeCount != _missionDataManager.InfluenceZones.Items.Count;

            _missionMessenger.InfluenceZoneUpdated(isInfluenceZoneCountChanged);
        }
    }
}
