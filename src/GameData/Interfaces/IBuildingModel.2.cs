using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    /// <summary>
    /// Adds a typed code and its own localization cache reset to the base building model.
    /// </summary>
    public interface IBuildingModel<T> : IEntityModel<T>, IBuildingModel {
        void ResetLocalizationCache(GameDataModel gameDataModel);
    }
}
