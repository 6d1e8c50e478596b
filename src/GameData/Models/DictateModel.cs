/*
 * Dictate entry whose required Settings key depends on its type. Perk dictates name a perk and
 * ShadowAmulet dictates name a buff, and each is checked against the matching factory. A missing
 * image is logged for every type.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Factories;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class DictateModel : IEntityModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public DictateType Type { get; set; }
        public string Image { get; set; }
        public string FlagpolePrefab { get; set; }
        public Dictionary<string, string> Settings { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
            if(string.IsNullOrEmpty(Image))
            {
                Debug.LogError(GetType().Name + " " + Code + ": DictateImage is EMPTY!");
            }
            
            // Empty returns at once, Undefined only logs, and types not listed here pass without
            // further checks.
            switch (Type)
            {
                case DictateType.Perk:
                    CheckSettings("PerkCode", gameDataManager.Perks);
                    break;
                
                case DictateType.ShadowAmulet:
                    CheckSettings("BuffCode", gameDataManager.Buffs);
                    break;
                
                case DictateType.Empty:
                    return;
                
                case DictateType.Undefined:
                    Debug.LogError(GetType().Name + " " + Code + ": Type is Undefined!");
                    break;
            }
        }

        /// <summary>
        /// Used by both dictate types: the key's value must be present, non-empty and known to the
        /// factory passed in, such as Perks or Buffs. An absent or empty value logs and stops
        /// before the lookup.
        /// </summary>
        private void CheckSettings<T>(string key, IGameDataFactory<T, string> gameDataFactory) 
            where T : IEntityModel<string>
        {
            if (!Settings.TryGetValue(key, out var perkCode) || string.IsNullOrEmpty(perkCode))
            {
                Debug.LogError(GetType().Name + " " + Code + ": PerkCode is EMPTY!");
                
                return;
            }

            if (!gameDataFactory.HasItem(perkCode))
            {
                Debug.LogError(GetType().Name + " " + Code + ": PerkCode " + perkCode + " is NOT FOUND in Perks!");
            }
        }
    }
}
