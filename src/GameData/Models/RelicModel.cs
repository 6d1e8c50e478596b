/*
 * Relic entry tying a building code and a sphere animation to a perk and a circle multiplier;
 * Validate logs each missing field and an out-of-range multiplier without stopping.
 */
using System;
using Orx.Core.GameData.Interfaces;
using Orx.Core.Utils;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Defines relics
    /// </summary>
    [Serializable]
    public class RelicModel : IRelicModel
    {
        /// <summary>
        /// Unique code of the model.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Must be non-empty, otherwise Validate logs an error.
        /// </summary>
        public string BuildingCode { get; set; }
        
        public string SphereSpriteAnimationCode { get; set; }
        public float CirclePerkMultiplier { get; set; }
        
        /// <summary>
        /// Perk code.
        /// Required to display icon and title under relics in UI.
        /// </summary>
        public string PerkCode { get; set; }
        public string TitleTranslation { get; set; }

        public string ActiveImage { get; set; }
        public string InactiveImage { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if(string.IsNullOrEmpty(BuildingCode))
            {
                Debug.LogError(GetType().Name + " '" + Code + "' - Field 'BuildingCode' is EMPTY!");
            }
            
            if(string.IsNullOrEmpty(SphereSpriteAnimationCode))
            {
                Debug.LogError(GetType().Name + " '" + Code + "' - Field 'SphereSpriteAnimationCode' is EMPTY!");
            }
            
            // Multipliers below 1, such as 0.5, are rejected and exactly 1 passes; this check logs
            // through UnityConsole rather than Debug.
            if(CirclePerkMultiplier < 1)
            {
                UnityConsole.LogError(GetType().Name + " '" + Code + "' - Field 'CirclePerkMultiplier' can't be lower than 1!");
            }
        }
    }
}
