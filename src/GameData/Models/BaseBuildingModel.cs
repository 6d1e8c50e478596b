/*
 * Shared base for building game data, with the code type chosen by the subclass. Deserialized
 * fields are read as they are, while the boreal and holiday flags are derived by Precalculate.
 * Precalculate must run after the game data's plugin list is loaded, and both flags read false
 * until it does. Precalculate also passes the game data on to every attribute. The static helpers
 * compute the same flags for any plugin code array without needing an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public abstract class BaseBuildingModel<T> : IBuildingModel<T>
    {
        public T Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Description { get; protected set; }
        public bool IsMissionObjective { get; set; }
        public BuildingType Type { get; set; }
        public string[] Spells { get; set; }
        public string AntiDecorationFieldCode { get; set; }
        public int AntiDecorationFieldRotationIndex { get; set; }
        public string AreaEffectPerkCode { get; set; }
        public string AreaEffectBuffCode { get; set; }
        public List<string> Perks { get; set; }
        public List<EntityAttributeModel> Attributes { get; set; }
        public List<BuildingPrefabModel> BuildingPrefabs { get; set; }
        public Direction[] Sides { get; set; }
        public string[] Plugins { get; set; }
        public string DeathAnimationWithEventName { get; set; }
        public string RestoreSpriteAnimationName { get; set; }
        
        /// <summary>
        /// Cached result of Precalculate; false before it runs, or when no listed plugin has the
        /// BorealCamp type.
        /// </summary>
        public bool HasBoreal => _hasBoreal;
        private bool _hasBoreal;
        
        /// <summary>
        /// True when any listed plugin has the Holiday or HolidaySage type, as computed in
        /// Precalculate; false before Precalculate runs.
        /// </summary>
        public bool IsHoliday => _isHoliday;
        private bool _isHoliday;

        /// <summary>
        /// Starts these collections empty so a building loaded without those fields has no null
        /// lists; Plugins and Spells are left unset here.
        /// </summary>
        protected BaseBuildingModel()
        {
            Attributes = new List<EntityAttributeModel>();
            BuildingPrefabs = new List<BuildingPrefabModel>();
            Perks = new List<string>();
            Sides = System.Array.Empty<Direction>();
        }
        
        public virtual void Precalculate(GameDataModel gameDataModel)
        {
            // Attributes can still be null if null was assigned after construction, so the loop is
            // guarded.
            if (Attributes != null)
            {
                foreach (var item in Attributes)
                {
                    item.Precalculate(gameDataModel);
                }
            }
            
            _hasBoreal = HasPluginOfType(Plugins, PluginType.BorealCamp, gameDataModel);
            _isHoliday = GetIsHoliday(Plugins, gameDataModel);
        }

        public static bool GetHasBoreal(string[] plugins, GameDataModel gameDataModel)
        {
            return HasPluginOfType(plugins, PluginType.BorealCamp, gameDataModel);
        }
    
        public static bool GetIsHoliday(string[] plugins, GameDataModel gameDataModel)
        {
            return HasPluginOfType(plugins, PluginType.Holiday, gameDataModel) ||
                   HasPluginOfType(plugins, PluginType.HolidaySage, gameDataModel);
        }

        /// <summary>
        /// Scans plugin codes in order and returns true at the first one whose plugin has the
        /// requested type. Each code must match exactly one entry in gameDataModel.Plugins, because
        /// Single throws otherwise. Example: for codes [A, B] where B is BorealCamp, A is looked up
        /// and skipped, then B returns true. The loop runs only when IsNullOrEmpty reports false.
        /// </summary>
        public static bool HasPluginOfType(string[] plugins, PluginType pluginType, GameDataModel gameDataModel)
        {
            if (!plugins.IsNullOrEmpty())
            {
                foreach (string pluginCode in plugins)
                {
                    var plugin = gameDataModel.Plugins.Single(x => x.Code == pluginCode);

                    if (plugin.Type == pluginType)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Checks the fields every building shares: a title, and perks that the game data holds.
        /// </summary>
        public virtual void Validate(IGameDataManager gameDataManager)
        {
            if (string.IsNullOrEmpty(TitleTranslation))
            {
                UnityEngine.Debug.LogError($"{GetType().Name} '{Code}' - TitleTranslation is EMPTY!");
            }

            if (Perks != null)
            {
                // Logs one error per perk code the perk factory does not hold; a code listed twice
                // is reported twice.
                foreach (var perkCode in Perks.Where(x => !gameDataManager.Perks.HasItem(x)))
                {
                    UnityEngine.Debug.LogError($"{GetType().Name} '{Code}' - Perk '{perkCode}' is NOT FOUND!");
                }
            }
        }

        /// <summary>
        /// Virtual hook that does nothing in the base class.
        /// </summary>
        public virtual void ResetLocalizationCache(GameDataModel gameDataModel)
        {
        }
    }
}
