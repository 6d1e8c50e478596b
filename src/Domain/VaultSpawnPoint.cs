/*
 * Holds what is needed to place a vault later: its codes, location and settings, plus the void
 * range taken from the global game settings. It also keeps the prefab code looked up from the
 * building data.
 */
using Orx.Core.Common;
using Orx.Core.GameData;

namespace Orx.Core.Domain
{
    public class VaultSpawnPoint
    {
        internal VaultSpawnPoint(string vaultCode, string questCode, Point location, GameData.Models.VaultSettingsModel settings, IGameDataManager gameDataManager)
        {
            QuestCode = questCode;
            Location = location;
            VoidRange = gameDataManager.Settings.VaultVoidRange;
            VaultSettings = settings;
            BuildingCode = vaultCode;
            GameData.Interfaces.IBuildingModel<string> buildingModel = gameDataManager.Buildings.GetItem(vaultCode);
            // Takes the first prefab listed for the building, so the building model must list at
            // least one.
            BuildingPrefabCode = buildingModel.BuildingPrefabs[0].Code;
        }

        public string QuestCode { get; }
        public Point Location { get; }
        public int VoidRange { get; }
        public GameData.Models.VaultSettingsModel VaultSettings { get; }
        public string BuildingCode { get; }
        public string BuildingPrefabCode { get; }
    }
}
