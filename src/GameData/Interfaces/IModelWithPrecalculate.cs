/*
 * Lets a model precalculate values from the full game data model.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IModelWithPrecalculate {
        void Precalculate(GameDataModel gameDataModel);
    }
}
