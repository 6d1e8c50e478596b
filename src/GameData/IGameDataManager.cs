/*
 * Defines the read-only surface through which the rest of the program reaches loaded game data.
 * Most collections are exposed as IGameDataFactory<TModel, TKey>, keyed by string ids or by enum
 * codes from Codes.cs such as AttributeEnum, EnchantCode, ObstacleCode and ElementCode. Others are
 * plain Dictionary or List instances, and four settings objects sit alongside them. Apart from
 * AddResolution and ResetLocalizationCache, every member is a getter-only property, which stops
 * callers from replacing a collection but not from changing the contents of a returned Dictionary
 * or List.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Factories;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData
{
    public interface IGameDataManager
    {
        IGameDataFactory<VaultCollectionModel, string> VaultCollections { get; }
        IGameDataFactory<SideBuildingCollectionModel, string> SideBuildingCollections { get; }
        IGameDataFactory<SpawnPointCollectionModel, string> OrxSpawnPointCollections { get; }
        IGameDataFactory<SpawnTimeCollectionModel, string> OrxSpawnTimeCollections { get; }
        IGameDataFactory<StartLocationModel, string> StartLocations { get; }
        IGameDataFactory<OrxClanCollectionModel, string> OrxClanCollections { get; }
        IGameDataFactory<SpeechModel, string> Speeches { get; }
        /// <summary>
        /// InGameEvents is keyed by InGameEventCode, which is a separate enum from MissionEvent
        /// even where member names match.
        /// </summary>
        IGameDataFactory<InGameEventModel, InGameEventCode> InGameEvents { get; }
        IGameDataFactory<SpellModel, string> Spells { get; }
        IGameDataFactory<ItemModel, string> Items { get; }
        IGameDataFactory<StatusModel, string> Statuses { get; }
        IGameDataFactory<ArtifactModel, string> Artifacts { get; }
        IGameDataFactory<AscensionModel, string> Ascensions { get; }
        IGameDataFactory<ShopNodeModel, string> ShopNodes { get; }
        IGameDataFactory<UnlockableShopNodeModel, string> UnlockableShopNodes { get; }
        IGameDataFactory<UpgradeNodeModel, string> UpgradeNodes { get; }
        IGameDataFactory<EnchantNodeModel, string> EnchantNodes { get; }
        IGameDataFactory<RewardNodeModel, string> RewardNodes { get; }
        IGameDataFactory<SoilModel, string> Soils { get; }
        IGameDataFactory<BorderModel, string> Borders { get; }
        IGameDataFactory<GroundModel, string> Grounds { get; }
        /// <summary>
        /// Cards and CardTemplates share CardModel and string keys, as Warriors/WarriorTemplates
        /// and Camps/CampTemplates do below. They are distinct properties, so a lookup has to go
        /// through the one that holds the kind of entry wanted.
        /// </summary>
        IGameDataFactory<CardModel, string> Cards { get; }
        IGameDataFactory<CardModel, string> CardTemplates { get; }
        /// <summary>
        /// Enchants is keyed by EnchantCode, where an unset code is Undefined (0).
        /// </summary>
        IGameDataFactory<EnchantModel, EnchantCode> Enchants { get; }
        IGameDataFactory<TileModel, string> Tiles { get; }
        /// <summary>
        /// Buildings hands out models through the IBuildingModel&lt;string&gt; interface, so
        /// reaching members of a concrete model needs a cast.
        /// </summary>
        IGameDataFactory<IBuildingModel<string>, string> Buildings { get; }
        IGameDataFactory<PluginModel, string> Plugins { get; }
        IGameDataFactory<PerkModel, string> Perks { get; }
        IGameDataFactory<PerkTemplateModel, string> PerkTemplates { get; }
        IGameDataFactory<OrxModel, string> Orxes { get; }
        IGameDataFactory<OrxBossModel, string> OrxBosses { get; }
        IGameDataFactory<OrxCommanderModel, string> OrxCommanders { get; }

        /// <summary>
        /// Biomes maps each BiomeCode to its model. Because BiomeCode has no Undefined member, an
        /// unset code reads as Summer and looks up that entry.
        /// </summary>
        System.Collections.Generic.Dictionary<Enums.BiomeCode, BiomeModel> Biomes { get; }
        /// <summary>
        /// Roads is keyed by BiomeCode[] arrays. Arrays compare by reference under the default
        /// equality comparer, so a newly built array with the same contents matches a key only if
        /// the dictionary was created with a content-comparing comparer.
        /// </summary>
        System.Collections.Generic.Dictionary<Enums.BiomeCode[], RoadsModel> Roads { get; }

        IGameDataFactory<BaseUnitModel, string> Warriors { get; }
        IGameDataFactory<BaseUnitModel, string> WarriorTemplates { get; }
        IGameDataFactory<CampModel, string> Camps { get; }
        IGameDataFactory<CampModel, string> CampTemplates { get; }
        IGameDataFactory<BaseUnitModel, string> Monsters { get; }

        System.Collections.Generic.Dictionary<string, RuneModel> Runes { get; }

        System.Collections.Generic.Dictionary<string, CampaignModel> Campaigns { get; }

        IGameDataFactory<MissionModel, string> Missions { get; }

        IGameDataFactory<MapModel, string> Maps { get; }
        IGameDataFactory<NodeViewModel, string> NodeViews { get; }
        IGameDataFactory<OrxClanModel, string> OrxClans { get; }

        System.Collections.Generic.Dictionary<string, CardPackModel> CardPacks { get; }
        System.Collections.Generic.Dictionary<string, BulletModel> Bullets { get; }
        IGameDataFactory<TooltipsModel, string> Tooltips { get; }

        // Player
        System.Collections.Generic.Dictionary<string, FractionModel> Fractions { get; }
        IGameDataFactory<SubFractionModel, string> SubFractions { get; }


        // Story
        System.Collections.Generic.Dictionary<int, CastleLevelModel> CastleLevels { get; }
        System.Collections.Generic.Dictionary<int, TutorialStepModel> TutorialSteps { get; }
        /// <summary>
        /// RewardTypes is keyed by RewardTypeCode, whose default value is Undefined (0).
        /// </summary>
        System.Collections.Generic.Dictionary<Enums.RewardTypeCode, RewardTypeModel> RewardTypes { get; }
        IGameDataFactory<RewardModel, string> Rewards { get; }
        IGameDataFactory<TutorialEventModel, string> TutorialEvents { get; }
        System.Collections.Generic.Dictionary<int, CorruptionLevelModel> CorruptionLevels { get; }

        // Attribute
        IGameDataFactory<AttributeModel, Enums.AttributeEnum> Attributes { get; }

        // Tower
        IGameDataFactory<TowerModel, string> Towers { get; }

        // Buff
        IGameDataFactory<BuffModel, string> Buffs { get; }

        // Question
        IGameDataFactory<QuestionModel, string> Questions { get; }

        IGameDataFactory<VaultOpenViewModel, string> VaultOpenViews { get; }

        System.Collections.Generic.Dictionary<string, BuffGroupModel> BuffGroups { get; }

        // Weather
        IGameDataFactory<WeatherModel, string> Weathers { get; }

        // Quest
        IGameDataFactory<QuestModel, string> Quests { get; }

        // Obstacle
        IGameDataFactory<ObstacleModel, Enums.ObstacleCode> Obstacles { get; }

        System.Collections.Generic.Dictionary<string, CardFormModel> CardFormPresets { get; }
        System.Collections.Generic.Dictionary<string, PlayerKeyModel> PlayerKeys { get; }

        System.Collections.Generic.Dictionary<int, ActModel> Acts { get; }

        IGameDataFactory<StoryPartModel, string> StoryParts { get; }

        IGameDataFactory<NotifyMessageModel, string> NotifyMessages { get; }

        /// <summary>
        /// StoryPages and Resolutions are Lists, so they are read by index in their stored order
        /// rather than by key.
        /// </summary>
        System.Collections.Generic.List<StoryPageModel> StoryPages { get; }
        System.Collections.Generic.List<ResolutionModel> Resolutions { get; }
        Settings Settings { get; }
        SoundSettings SoundSettings { get; }
        UiSettings UiSettings { get; }
        OrxTacticSettings OrxTacticSettings { get; }
        IGameDataFactory<SubBiomeModel, string> SubBiomes { get; }
        IGameDataFactory<DictateModel, string> Dictates { get; }
        IGameDataFactory<WeaponModel, string> Weapons { get; }
        /// <summary>
        /// Elements and Villages are both keyed by ElementCode, so the same code, such as Fire (1),
        /// addresses an entry in each.
        /// </summary>
        IGameDataFactory<ElementModel, Enums.ElementCode> Elements { get; }
        IGameDataFactory<VillageModel, Enums.ElementCode> Villages { get; }
        /// <summary>
        /// ElementPowers is the only collection exposed as a concrete class rather than through
        /// IGameDataFactory, so callers depend on ElementPowerGameDataFactory directly.
        /// </summary>
        ElementPowerGameDataFactory ElementPowers { get; }
        IGameDataFactory<CommanderModel, string> Commanders { get; }
        IGameDataFactory<DecorationCollectionModel, string> DecorationCollections { get; }
        IGameDataFactory<AntiDecorationFieldModel, string> AntiDecorationFields { get; }
        /// <summary>
        /// Wonders, Relics, Circles and Contracts, like Buildings and BorealProducts, hand out
        /// interface-typed models.
        /// </summary>
        IGameDataFactory<IWonderModel, string> Wonders { get; }
        IGameDataFactory<IRelicModel, string> Relics { get; }
        IGameDataFactory<ICircleModel, string> Circles { get; }
        IGameDataFactory<IContractModel, string> Contracts { get; }
        IGameDataFactory<AnimationPresetModel, string> AnimationPresets { get; }
        IGameDataFactory<IBorealProductModel, string> BorealProducts{ get; }
        IGameDataFactory<DamageEffectModel, string> DamageEffects { get; }
        IGameDataFactory<BorealWeaponModel, string> BorealWeapons { get; }
        IGameDataFactory<BorealPotionModel, string> BorealPotions { get; }
        IGameDataFactory<AnimationWithEventModel, string> AnimationsWithEvents { get; }
        IGameDataFactory<BorealLevelModel, string> BorealLevels { get; }

        /// <summary>
        /// AddResolution takes the same ResolutionModel type that the Resolutions list holds. It is
        /// one of only two members that are methods rather than getters.
        /// </summary>
        void AddResolution(ResolutionModel model);
        void ResetLocalizationCache();
    }
}
