/*
 * Holds wonder-spawn settings for a tile building, parsed from plugin settings at construction:
 * codes, cooldown and stop amount. TimeToNextSpawnLeft and WonderToSpawn have public setters, and
 * nothing in this class reads or writes them.
 */
using Orx.Core.GameData;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Common.Extensions;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class SpawnWondersPlugin : BaseEntity, IPlugin
    {
        public float TimeToNextSpawnLeft { get; set; }
        public IWonderModel WonderToSpawn { get; set; }
        public ITileBuilding Building { get; }

        public string[] WonderCodesToSpawn { get; }
        public float SpawnCooldownSeconds { get; }
        public int WondersAmountToStopSpawn { get; }

        public SpawnWondersPlugin(
            GameData.Models.PluginModel pluginModel,
            ITileBuilding building)
        {
            Building = building;

            var wonderCodesString = pluginModel.Settings["WonderCodesToSpawn"];
            WonderCodesToSpawn = wonderCodesString.SettingsStringToCodes();
            // Parsed with int.Parse and stored as a float, so a fractional value such as "1.5"
            // throws FormatException.
            SpawnCooldownSeconds = int.Parse(pluginModel.Settings["SpawnCooldownSeconds"]);
            WondersAmountToStopSpawn = int.Parse(pluginModel.Settings["WondersAmountToStopSpawn"]);
        }
    }
}
