/*
 * Flattens the sub-biomes of all biomes into one table keyed by sub-biome code, stamping each with
 * its parent biome's code as it goes. Codes must be unique across all biomes, since Dictionary.Add
 * throws on a repeat. A failed GetItem names the source file in its message, and resetting the
 * localization cache throws NotSupportedException.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Factories
{
    public class SubBiomeGameDataFactory :
        IGameDataFactory<SubBiomeModel, string>
    {
        private readonly string _sourceFile;

        public IEnumerable<SubBiomeModel> Values => Items.Values;
        public Dictionary<string, SubBiomeModel> Items { get; } = new Dictionary<string, SubBiomeModel>();

        public SubBiomeGameDataFactory(IEnumerable<BiomeModel> biomes, string sourceFile)
        {
            _sourceFile = sourceFile;
            foreach (BiomeModel biome in biomes)
            {
                foreach (SubBiomeModel subBiome in biome.SubBiomes)
                {
                    subBiome.SetBiome(biome.Code);
                    Items.Add(subBiome.Code, subBiome);
                }
            }
        }

        public SubBiomeModel GetItem(string code)
        {
            try
            {
                return Items[code];
            }
            catch (KeyNotFoundException)
            {
                // Rethrows with the code and source file so a missing entry can be traced to its
                // data file.
                throw new KeyNotFoundException("Item with code " + code + " is not found in " + _sourceFile + "!");
            }
        }

        public bool HasItem(string code)
        {
            return Items.ContainsKey(code);
        }

        public bool TryGetItem(string code, out SubBiomeModel item)
        {
            // There is no null guard here, so a null code throws ArgumentNullException from the
            // dictionary.
            return Items.TryGetValue(code, out item);
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            throw new System.NotSupportedException();
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            foreach (SubBiomeModel subBiomeModel in Items.Values)
            {
                subBiomeModel.Validate(gameDataManager);
            }
        }
    }
}
