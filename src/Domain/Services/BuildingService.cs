/*
 * Creates buildings through BuildingFactory, registers them in the mission data and announces each
 * one on the mission messenger. AddFortificationBuilding turns a building code, summon position
 * and rotation into a tile building model and passes it to AddBuilding. Plain buildings are stored
 * in Buildings and removed again when they raise OnDisposed. Castles go into BuildingCastles and
 * get no such handler here.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.Services
{
    public class BuildingService
    {
        private readonly BuildingFactory _buildingFactory;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;

        public BuildingService(BuildingFactory buildingFactory, IGameDataManager gameDataManager, MissionDataManager missionDataManager, MissionMessenger missionMessenger)
        {
            _buildingFactory = buildingFactory;
            _gameDataManager = gameDataManager;
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
        }

        public Building AddFortificationBuilding(string buildingCode, Common.Point location, SummonPosition summonPosition, Rotation rotation)
        {
            var type = _gameDataManager.Buildings.GetItem(buildingCode);
            // The prefab code depends on both the building data and the summon position.
            var prefabCode = BuildingExtensions.GetBuildingPrefabCode(type, summonPosition);
            var buildingModel = new TileBuilding(buildingCode, prefabCode, rotation);

            // Fortifications get no element and the default hidden and neutral flags, both false.
            return AddBuilding(buildingModel, location, null);
        }

        public Building AddBuilding(TileBuilding buildingModel, Common.Point location, Element? element, bool isHidden=false, bool isNeutral=false )
        {
            Building building = _buildingFactory.CreateBuilding(location, buildingModel, isHidden, isNeutral, element);

            // Dictionary.Add throws if a building with the same Id is already registered.
            _missionDataManager.Buildings.Add(building.Id, building);
            _missionMessenger.BuildingAdded(building);
            // The subscription lets the service drop the building from Buildings on disposal
            // without the caller doing so.
            building.OnDisposed += BuildingOnDisposed;

            return building;
        }

        public BuildingCastle AddBuildingCastle(TileBuilding tileBuilding, Common.Point location, Element? element, bool isHidden, bool isNeutral)
        {
            BuildingCastle building = _buildingFactory.CreateBuildingCastle(location, tileBuilding, isHidden, isNeutral, element);

            _missionDataManager.BuildingCastles.Add(building.Id, building);
            _missionMessenger.BuildingAdded(building);

            return building;
        }

        /// <summary>
        /// Unsubscribes after removal so the handler no longer runs for this building. Senders that
        /// are not a Building are ignored.
        /// </summary>
        private void BuildingOnDisposed(object sender, EventArgs e)
        {
            if (sender is Building building)
            {
                _missionDataManager.Buildings.Remove(building.Id);
                building.OnDisposed -= BuildingOnDisposed;
            }
        }
    }
}
