/*
 * Holds the whole loaded game data set in one serializable object, with one collection or settings
 * object per kind of content. Models read entries of other kinds from it while checking or
 * preparing themselves. OrxClanModel.Validate looks up orx codes in Orxes, and
 * OrxModel.Precalculate searches OrxClans to find the clan that lists an orx. Both lists must
 * therefore be filled before those methods run, since both methods enumerate them directly and a
 * null list makes them throw. Properties are plain get/set with no defaults, so any kind the data
 * does not supply stays null.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
  [System.Serializable]
  public class GameDataModel
  {
    /// <summary>
    /// Cards and CardTemplates share CardModel, so a template and a concrete card have the same
    /// shape and differ only by the list they sit in.
    /// </summary>
    public List<CardModel> Cards { get; set; }
    public List<CardModel> CardTemplates { get; set; }
    public List<TileModel> Tiles { get; set; }
    public List<BuildingModel> Buildings { get; set; }
    public List<PluginModel> Plugins { get; set; }
    public List<VaultModel> Vaults { get; set; }
    public List<PerkModel> Perks { get; set; }
    public List<PerkTemplateModel> PerkTemplates { get; set; }
    /// <summary>
    /// OrxModel.Precalculate does not read Orxes; it reads OrxClans. OrxClanModel.Validate checks
    /// every orx code named by a clan against the Code values here.
    /// </summary>
    public List<OrxModel> Orxes { get; set; }
    public List<OrxBossModel> OrxBosses { get; set; }
    public List<OrxCommanderModel> OrxCommanders { get; set; }
    public List<BiomeModel> Biomes { get; set; }
    public List<RoadsModel> Roads { get; set; }
    /// <summary>
    /// Warriors, WarriorTemplates and Monsters all use BaseUnitModel, the base type that OrxModel
    /// extends for Orxes.
    /// </summary>
    public List<BaseUnitModel> Warriors { get; set; }
    public List<BaseUnitModel> WarriorTemplates { get; set; }
    public List<CampModel> Camps { get; set; }
    public List<CampModel> CampTemplates { get; set; }
    public List<BaseUnitModel> Monsters { get; set; }
    public List<RuneModel> Runes { get; set; }
    public List<CampaignModel> Campaigns { get; set; }
    public List<MissionModel> Missions { get; set; }
    public List<MapModel> Maps { get; set; }

    public List<NodeViewModel> NodeViews { get; set; }
    public List<MissionEffectTypesModel> MissionEffectTypes { get; set; }
    /// <summary>
    /// OrxModel.Precalculate enumerates this list and reads each clan's Orx dictionary, so the list
    /// and every clan's Orx must be non-null by then.
    /// </summary>
    public List<OrxClanModel> OrxClans { get; set; }
    public List<CardPackModel> CardPacks { get; set; }

    public List<BulletModel> Bullets { get; set; }
    public List<TooltipsModel> Tooltips { get; set; }
    public List<CastleLevelModel> CastleLevels { get; set; }

    public List<TutorialStepModel> TutorialSteps { get; set; }
    public List<FractionModel> Fractions { get; set; }

    public List<RewardTypeModel> RewardTypes { get; set; }
    public List<RewardModel> Rewards { get; set; }
    public List<CorruptionLevelModel> CorruptionLevels { get; set; }

    public List<SpawnPointCollectionModel> OrxSpawnPointCollections { get; set; }
    public List<VaultCollectionModel> VaultCollections { get; set; }
    public List<SideBuildingCollectionModel> SideBuildingCollections { get; set; }
    public List<SpawnTimeCollectionModel> OrxSpawnTimeCollections { get; set; }

    public List<StartLocationModel> StartLocations { get; set; }
    public List<OrxClanCollectionModel> OrxClanCollections { get; set; }

    public List<AttributeModel> Attributes { get; set; }
    public List<TowerModel> Towers { get; set; }
    public List<SpeakerFaceModel> SpeakerFaces { get; set; }
    public List<InGameEventModel> InGameEvents { get; set; }
    public List<BuffModel> Buffs { get; set; }
    public List<BuffGroupModel> BuffGroups { get; set; }
    public List<WeatherModel> Weathers { get; set; }
    public List<QuestModel> Quests { get; set; }
    public List<CardUpgradeModel> CardUpgrades { get; set; }
    public List<CardFormModel> CardFormPresets { get; set; }
    public List<ResolutionModel> Resolutions { get; set; }
    public List<PlayerKeyModel> PlayerKeys { get; set; }
    public List<CommanderModel> Commanders { get; set; }

    /// <summary>
    /// These four are typed as IEnumerable, so they give no Count or indexer, and a lazy sequence
    /// assigned here would be re-evaluated on each enumeration.
    /// </summary>
    public IEnumerable<SpellModel> Spells { get; set; }
    public IEnumerable<ItemModel> Items { get; set; }
    public IEnumerable<StatusModel> Statuses { get; set; }
    public IEnumerable<StoryPartModel> StoryParts { get; set; }

    /// <summary>
    /// Node kinds are held as arrays, so their length is fixed once assigned.
    /// </summary>
    public ShopNodeModel[] ShopNodes { get; set; }
    public UnlockableShopNodeModel[] UnlockableShopNodes { get; set; }
    public UpgradeNodeModel[] UpgradeNodes { get; set; }
    public EnchantNodeModel[] EnchantNodes { get; set; }
    public RewardNodeModel[] RewardNodes { get; set; }

    public SoilModel[] Soils { get; set; }
    public BorderModel[] Borders { get; set; }
    public GroundModel[] Grounds { get; set; }
    public ArtifactModel[] Artifacts { get; set; }

    public List<AscensionModel> Ascensions { get; set; }
    public EnchantModel[] Enchants { get; set; }

    public List<ActModel> Acts { get; set; }
    public List<SpeechModel> Speeches { get; set; }
    public ObstacleModel[] Obstacles { get; set; }
    public DictateModel[] Dictates { get; set; }

    public WeaponModel[] Weapons { get; set; }
    public ElementModel[] Elements { get; set; }
    public ElementPowerModel[] ElementPowers { get; set; }

    /// <summary>
    /// The settings entries are single objects, not collections, so each holds one configuration
    /// for the whole data set.
    /// </summary>
    public Settings Settings { get; set; }
    public OrxTacticSettings OrxTacticSettings { get; set; }
    public SoundSettings SoundSettings { get; set; }
    public UiSettings UiSettings { get; set; }

    public List<QuestionModel> Questions { get; set; }
    public List<VaultOpenViewModel> VaultOpenViews { get; set; }
    public List<StoryPageModel> StoryPages { get; set; }

    public TutorialEventModel[] TutorialEvents { get; set; }
    public List<NotifyMessageModel> NotifyMessages { get; set; }

    public List<DecorationCollectionModel> DecorationCollections { get; set; }
    public List<AntiDecorationFieldModel> AntiDecorationFields { get; set; }
    
    public List<WonderModel> Wonders { get; set; }
    public List<RelicModel> Relics { get; set; }
    public List<CircleModel> Circles { get; set; }
    public List<ContractModel> Contracts { get; set; }
    public List<AnimationPresetModel> AnimationPresets { get; set; }
    public List<BorealProductModel> BorealProducts { get; set; }
    public List<DamageEffectModel> DamageEffects { get; set; }
    
    public IEnumerable<BorealWeaponModel> BorealWeapons { get; set; }
    public IEnumerable<BorealPotionModel> BorealPotions { get; set; }
    public IEnumerable<VillageModel> Villages { get; set; }
    public IEnumerable<AnimationWithEventModel> AnimationsWithEvents { get; set; }
    public BorealLevelModel[] BorealLevels { get; set; }
  }
}
