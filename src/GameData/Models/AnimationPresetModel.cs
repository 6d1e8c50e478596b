using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Maps animation names to their frame data for one sprite sheet.
    /// </summary>
    [Serializable]
    public class AnimationPresetModel : IEntityModel
    {
        public string Code { get; set; }
        
        /// <summary>
        /// Animations to bind to the prefab.
        /// </summary>
        public AnimationSet AnimationSet { get; set; }
        
        /// <summary>
        /// Sprite sheet to use.
        /// </summary>
        public string Texture { get; set; }
        
        /// <summary>
        /// If enabled, will look for additional elemental atlas.
        /// </summary>
        public bool HaveElementalDeaths { get; set; }
        
        public Dictionary<string, AnimationDataModel> Animations { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
