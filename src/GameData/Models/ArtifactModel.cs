/*
 * Artifact definition loaded from game data whose Description is built rather than read.
 * ResetLocalizationCache asks DescriptionBuilderFactory to build the text from this model and the
 * given GameDataModel. Description therefore stays null until that call runs, and it keeps the old
 * text until the call is repeated.
 */
namespace Orx.Core.GameData.Models
{
    using System;
    using System.Collections.Generic;

    using Orx.Core.GameData.Enums;
    using Orx.Core.GameData.Interfaces;
    using Orx.Core.GameData.Models.DescriptionBuilders;

    /// <summary>
    /// This is Model file to Read all Artifact data from Json file
    /// </summary>
    [Serializable]
    public class ArtifactModel : IEntityModel<string>, IModelWithLocalizationCache
    {
        public string Code { get; set; }

        public string Image { get; set; }

        public string TitleTranslation { get; set; }

        public string DescriptionTranslation { get; set; }

        /// <summary>
        /// Only ResetLocalizationCache writes this; the private setter keeps outside code and data
        /// from setting it directly.
        /// </summary>
        public string Description { get; private set; }

        public string[] MissionPerks { get; set; }

        public string[] MissionPerkBuffs { get; set; }

        public Dictionary<ElementCode, int> ElementsToEmpower { get; set; }

        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            Description = DescriptionBuilderFactory.GetDescription(this, gameDataModel);
        }
    }
}
