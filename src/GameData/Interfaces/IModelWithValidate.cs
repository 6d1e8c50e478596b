/*
 * Lets a model check itself against the full game data model.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IModelWithValidate {
        void Validate(GameDataModel gameDataModel);
    }
}
