/*
 * Keeps at most one fortification per grid point, stored in a dictionary keyed by that point.
 * CreateFortification asks the building service for one building per code, each centred on the
 * location with no rotation, and stores them with the given tier. A second create for the same
 * point only logs an error. UpgradeFortification sets the new tier, then swaps each existing
 * building's model in place, matching buildings to codes by index. HasFortificationAtLocation is
 * the lookup that finds the fortification to upgrade.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Services
{
    public class FortificationService
    {
        readonly IGameDataManager _gameDataManager;
        readonly BuildingService _buildingService;
        readonly Dictionary<Point, Fortification> _fortifications;
        public FortificationService(IGameDataManager gameDataManager, BuildingService buildingService)
        {
            _gameDataManager = gameDataManager;
            _buildingService = buildingService;
            _fortifications = new Dictionary<Point, Fortification>();
        }

        public bool HasFortificationAtLocation(Point location, out Fortification fortification)
        {
            return _fortifications.TryGetValue(location, out fortification);
        }

        /// <summary>
        /// Buildings are kept and only their models change. The codes array must have at least as
        /// many entries as the fortification has buildings, or indexing throws
        /// IndexOutOfRangeException; extra codes are ignored.
        /// </summary>
        public void UpgradeFortification(Fortification fortification, string[] upgradeFortificationBuildingCodes, int upgradeFortificationTier)
        {
            fortification.SetTier(upgradeFortificationTier);
            for (int i = 0; i < fortification.FortificationBuildings.Count; i++)
            {
                Building building = fortification.FortificationBuildings[i];
                var model = _gameDataManager.Buildings.GetItem(upgradeFortificationBuildingCodes[i]);
                building.ChangeModel(model);
            }
        }

        public void CreateFortification(string[] fortificationBuildingCodes, int fortificationTier, Point location)
        {
            // A duplicate location is rejected before any building is created, so no stray
            // buildings exist for a point that is already fortified.
            if (!_fortifications.ContainsKey(location))
            {
                var fortificationBuildings = new List<Building>();
                for (var i = 0; i < fortificationBuildingCodes.Length; i++)
                {
                    var fortificationBuildingCode = fortificationBuildingCodes[i];
                    var newBuilding = _buildingService.AddFortificationBuilding(
                        fortificationBuildingCode,
                        location,
                        GameData.Enums.SummonPosition.Center,
                        GameData.Enums.Rotation.Rotation0
                    );
                    fortificationBuildings.Add(newBuilding);
                }

                // The fortification is registered only after every building was created, with the
                // buildings in code order.
                _fortifications.Add(location, new Fortification(fortificationTier, fortificationBuildings));
            }
            else
                Utils.UnityConsole.LogError(
                    $"{nameof(FortificationService)} - {nameof(CreateFortification)}: Attempt to fortify already fortified location ({location})."
                );
        }
    }
}
