/*
 * Game data entry linking a code, a title translation key and an artifact code to a decimal
 * multiplier; Validate checks nothing, so any multiplier is accepted.
 */
using System;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class AscensionModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string ArtifactCode { get; set; }
        public decimal Multiplier { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
