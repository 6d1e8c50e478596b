/*
 * Lets a model reset its localization cache using the full game data model.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IModelWithLocalizationCache {
        void ResetLocalizationCache(GameDataModel gameDataModel);
    }
}
