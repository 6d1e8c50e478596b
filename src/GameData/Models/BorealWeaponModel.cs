/*
 * Boreal weapon entry with a tier, image, perk, target tags, bullet and per-unit-type animation
 * preset codes; Validate logs a missing image and checks the shape of the presets.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class BorealWeaponModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public int Tier { get; set; }
        public string Image { get; set; }
        public string PerkCode { get; set; }
        public string[] TargetTags { get; set; }
        public Dictionary<UnitType, string[]> AnimationPresetCodes { get; set; }
        public string BulletCode { get; set; }
        
        public void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(Image))
            {
                Debug.LogError(GetType().Name + " " + Code + ": BorealWeapon Image is EMPTY!");
            }
            
            // A null dictionary ends validation here, so no per-unit-type length checks run.
            if (AnimationPresetCodes == null)
            {
                Debug.LogError(GetType().Name + " " + Code + ": AnimationPresetCodes is empty");
                
                return;
            }
            
            foreach (var kv in AnimationPresetCodes)
            {
                // Each unit type needs exactly three preset codes; two or four codes log an error
                // naming that unit type.
                if (kv.Value.Length != 3)
                {
                    Debug.LogError($"{GetType().Name} {Code}: {nameof(AnimationPresetCodes)} for {kv.Key} the number of elements is not equal to 3!");
                }
            }
        }
    }
}
