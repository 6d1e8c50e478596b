/*
 * Merges building and vault models into one code-keyed lookup, so either kind can be fetched by
 * code. Unlike the generic factory, the constructor runs no per-item hooks. Precalculate,
 * ResetLocalizationCache and Validate must each be called separately, and each covers every stored
 * item. Precalculate uses the game data model captured at construction.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.GameData.Factories 
{
    /// <summary>
    /// Utility class for obtaining building and vault models by code
    /// </summary>
    public class BuildingGameDataFactory : IGameDataFactory<IBuildingModel<string>, string> 
    {
        /// <summary>
        /// Both file names are used only in the not-found message of GetItem.
        /// </summary>
        private readonly string _buildingsYaml;
        private readonly string _vaultsYaml;
        /// <summary>
        /// Stored for Precalculate, which takes no argument of its own.
        /// </summary>
        private readonly GameDataModel _gameDataModel;
        public Dictionary<string, IBuildingModel<string>> Items { get; } = new Dictionary<string, IBuildingModel<string>>();

        public IEnumerable<IBuildingModel<string>> Values => Items.Values;

        /// <summary>
        /// Reads parsed YAML list and adds it to items list
        /// </summary>
        /// <param name="importedBuildings">Parsed yaml list</param>
        /// <param name="buildingsYaml"></param>
        /// <param name="importedVaults"></param>
        /// <param name="vaultsYaml"></param>
        /// <param name="gameDataModel"></param>
        public BuildingGameDataFactory(IEnumerable<BuildingModel> importedBuildings, string buildingsYaml, List<VaultModel> importedVaults, string vaultsYaml, GameDataModel gameDataModel) 
        {
            _buildingsYaml = buildingsYaml;
            _vaultsYaml = vaultsYaml;
            _gameDataModel = gameDataModel;
            foreach (var castedItem in importedBuildings) 
            {
                Items.Add(castedItem.Code, castedItem);
            }
            // Vaults share one key space with buildings, so a vault whose code matches an already
            // added building or vault makes Add throw.
            foreach (var castedItem in importedVaults) 
            {
                Items.Add(castedItem.Code, castedItem);
            }
        }

        public IBuildingModel<string> GetItem(string code)
        {
            // A null code makes ContainsKey throw ArgumentNullException before the message is
            // built.
            if (Items.ContainsKey(code))
            {
                return Items[code];
            }
            throw new KeyNotFoundException("Item with code " + code + " is not found not found either " + _buildingsYaml + " or " + _vaultsYaml + "!");
        }

        public bool TryGetItem(string code, out IBuildingModel<string> item)
        {
            // There is no null guard, so a null code throws instead of returning false.
            return Items.TryGetValue(code, out item);
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            foreach (var item in Values)
            {
                // No type check is needed, because the method is part of the building interface
                // itself.
                item.ResetLocalizationCache(gameDataModel);
            }
        }

        public bool HasItem(string code)
        {
            return Items.ContainsKey(code);
        }

        public void Precalculate()
        {
            foreach (var item in Values)
            {
                item.Precalculate(_gameDataModel);
            }
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            foreach (var item in Items.Values)
            {
                item.Validate(GameDataManager.Instance);
            }
        }
    }
}
