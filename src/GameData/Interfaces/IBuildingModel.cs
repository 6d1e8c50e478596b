/*
 * Describes a building definition: translated texts, type, spells, area-effect perk and buff
 * codes, sides, prefabs, plugins, animation names and flags. It also carries an attribute list and
 * a precalculation step that receives the whole game data model. The generic variant adds a code
 * of type T and a localization cache reset.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Interfaces {
    public interface IBuildingModel : IEntityWithAttributesModel, IModelWithPrecalculate {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string Description { get; }
        bool IsMissionObjective { get; }
        BuildingType Type { get; }
        /// <summary>
        /// Spells and the inherited Attributes are the only settable members here, so they are the
        /// only ones that can be replaced after creation.
        /// </summary>
        string[] Spells { get; set; }
        string AntiDecorationFieldCode { get; }
        int AntiDecorationFieldRotationIndex { get; }
        string AreaEffectPerkCode { get; }
        string AreaEffectBuffCode { get; }
        List<string> Perks { get; }
        Direction[] Sides { get; }
        List<BuildingPrefabModel> BuildingPrefabs { get; }
        string[] Plugins { get; }
        string DeathAnimationWithEventName { get; }
        string RestoreSpriteAnimationName { get; }
        bool HasBoreal { get; }
        bool IsHoliday { get; }
    }
}

namespace Orx.Core.GameData.Interfaces {
    public interface IBuildingModel<T> : IEntityModel<T>, IBuildingModel {
        void ResetLocalizationCache(GameDataModel gameDataModel);
    }
}
