/*
 * Ties a string-coded unit model to its attributes, precalculation and a translated title.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IUnitModel : IEntityModel, IEntityModel<string>, IEntityWithAttributesModel, IModelWithPrecalculate {
        string TitleTranslation { get; }
    }
}
