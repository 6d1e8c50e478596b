/*
 * Boreal potion entry whose Settings must hold an integer HealthToRestore value; Validate logs
 * problems instead of throwing.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class BorealPotionModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string Image { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(Image))
            {
                Debug.LogError(GetType().Name + " " + Code + ": Image is EMPTY!");
            }

            // A missing Settings or missing key returns early, so at most one Settings error is
            // logged, after any image error.
            if (Settings == null)
            {
                Debug.LogError(GetType().Name + " " + Code + ": Settings is EMPTY!");
                
                return;
            }
            
            if (!Settings.TryGetValue("HealthToRestore", out string healthToRestoreStr))
            {
                Debug.LogError(GetType().Name + " " + Code + ": Settings.HealthToRestore is MISSING!");
                
                return;
            }
            
            // Example: "25" parses and passes, while "25.5" or "abc" fails int.TryParse and logs
            // INVALID.
            if (!int.TryParse(healthToRestoreStr, out _))
            {
                Debug.LogError(GetType().Name + " " + Code + ": Settings.HealthToRestore is INVALID!");
            }
        }
    }
}
