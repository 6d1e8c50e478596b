using System;

using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models.DescriptionBuilders;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// This is Model file to Read all Building data from Json file
    /// </summary>
    [Serializable]
    public class BuildingModel : BaseBuildingModel<string>
    {
        /// <summary>
        /// The base reset runs first. Description is assigned afterwards, so this builder's text is
        /// the final value.
        /// </summary>
        public override void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            base.ResetLocalizationCache(gameDataModel);

            Description = DescriptionBuilderFactory.GetDescription(this, gameDataModel);
        }
    }
}
