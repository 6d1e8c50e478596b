/*
 * Loads the game's whole data model once through an IDataLoader and exposes it as typed lookups:
 * most collections are wrapped in game data factories keyed by string or an enum code, while
 * simpler ones are copied into plain dictionaries keyed by their code. The constructor works in
 * fixed stages: it creates the empty dictionaries, publishes itself as the static Instance, builds
 * the factories and fills the dictionaries, precalculates card data from tiles, camps, buildings
 * and orxes, and then validates collections against the finished manager. Settings, resolutions
 * and story pages are taken straight from the loaded model. Afterwards, AddResolution can extend
 * the resolution list, and ResetLocalizationCache hands the kept model back to the card, building
 * and artifact factories.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Factories;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.GameData
{
    public class GameDataManager : IGameDataManager
    {
        /// <summary>
        /// Static and public, set inside the constructor before any factory is built, so creating a
        /// second manager replaces the first one here.
        /// </summary>
        public static IGameDataManager Instance;
        /// <summary>
        /// Kept after construction only so ResetLocalizationCache can hand the same loaded model to
        /// the factories again.
        /// </summary>
        private readonly GameDataModel _gameData;
        public IGameDataFactory<VaultCollectionModel, string> VaultCollections { get; }
        public IGameDataFactory<SideBuildingCollectionModel, string> SideBuildingCollections { get; }
        public IGameDataFactory<SpawnPointCollectionModel, string> OrxSpawnPointCollections { get; }
        public IGameDataFactory<SpawnTimeCollectionModel, string> OrxSpawnTimeCollections { get; }
        public IGameDataFactory<StartLocationModel, string> StartLocations { get; }
        public IGameDataFactory<OrxClanCollectionModel, string> OrxClanCollections { get; }
        public IGameDataFactory<SpeechModel, string> Speeches { get; }
        public IGameDataFactory<InGameEventModel, InGameEventCode> InGameEvents { get; }
        public IGameDataFactory<SpellModel, string> Spells { get; }
        public IGameDataFactory<ItemModel, string> Items { get; }
        public IGameDataFactory<StatusModel, string> Statuses { get; }
        public IGameDataFactory<ArtifactModel, string> Artifacts { get; }
        public IGameDataFactory<AscensionModel, string> Ascensions { get; }
        public IGameDataFactory<ShopNodeModel, string> ShopNodes { get; }
        public IGameDataFactory<UnlockableShopNodeModel, string> UnlockableShopNodes { get; }
        public IGameDataFactory<UpgradeNodeModel, string> UpgradeNodes { get; }
        public IGameDataFactory<EnchantNodeModel, string> EnchantNodes { get; }
        public IGameDataFactory<RewardNodeModel, string> RewardNodes { get; }
        public IGameDataFactory<SoilModel, string> Soils { get; }
        public IGameDataFactory<BorderModel, string> Borders { get; }
        public IGameDataFactory<GroundModel, string> Grounds { get; }
        public IGameDataFactory<CardModel, string> Cards { get; }
        /// <summary>
        /// Filled by the same factory type as Cards but from a separate list, and precalculated
        /// without card upgrades.
        /// </summary>
        public IGameDataFactory<CardModel, string> CardTemplates { get; }
        public IGameDataFactory<EnchantModel, EnchantCode> Enchants { get; }
        public IGameDataFactory<TileModel, string> Tiles { get; }
        /// <summary>
        /// Typed on the building interface because its factory merges two source lists, buildings
        /// and vaults.
        /// </summary>
        public IGameDataFactory<IBuildingModel<string>, string> Buildings { get; }
        public IGameDataFactory<PluginModel, string> Plugins { get; }
        public IGameDataFactory<PerkModel, string> Perks { get; }
        public IGameDataFactory<PerkTemplateModel, string> PerkTemplates { get; }
        public IGameDataFactory<OrxModel, string> Orxes { get; }
        public IGameDataFactory<OrxBossModel, string> OrxBosses { get; }
        public IGameDataFactory<OrxCommanderModel, string> OrxCommanders { get; }
        /// <summary>
        /// Filled with Dictionary.Add from the loaded biome list, so two biomes with the same code
        /// make the constructor throw.
        /// </summary>
        public Dictionary<BiomeCode, BiomeModel> Biomes { get; private set; }
        public IGameDataFactory<SubBiomeModel, string> SubBiomes { get; }
        public IGameDataFactory<ObstacleModel, ObstacleCode> Obstacles { get; }
        /// <summary>
        /// Keyed on BiomeCode arrays, which a Dictionary compares by reference, so a lookup only
        /// succeeds with the very array instance stored from the loaded road model; a new array
        /// holding the same codes finds nothing, and two roads with equal codes do not collide.
        /// </summary>
        public Dictionary<BiomeCode[], RoadsModel> Roads { get; private set; }
        public IGameDataFactory<BaseUnitModel, string> Warriors { get; }
        public IGameDataFactory<BaseUnitModel, string> WarriorTemplates { get; }
        public IGameDataFactory<CampModel, string> Camps { get; }
        public IGameDataFactory<CampModel, string> CampTemplates { get; }
        public IGameDataFactory<BaseUnitModel, string> Monsters { get; }
        /// <summary>
        /// This and the other dictionaries with private setters start empty in Init and are filled
        /// once in the constructor.
        /// </summary>
        public Dictionary<string, RuneModel> Runes { get; private set; }
        public Dictionary<string, CampaignModel> Campaigns { get; private set; }
        public IGameDataFactory<MissionModel, string> Missions { get; }
        public IGameDataFactory<MapModel, string> Maps { get; }
        public IGameDataFactory<NodeViewModel, string> NodeViews { get; }
        public IGameDataFactory<OrxClanModel, string> OrxClans { get; private set; }
        public Dictionary<string, CardPackModel> CardPacks { get; private set; }
        public Dictionary<string, BulletModel> Bullets { get; private set; }
        public IGameDataFactory<TooltipsModel, string> Tooltips { get; }

        public Dictionary<string, FractionModel> Fractions { get; private set; }

        public IGameDataFactory<SubFractionModel, string> SubFractions { get; }

        /// <summary>
        /// Keyed on each model's integer Code, not on its position in the loaded list.
        /// </summary>
        public Dictionary<int, CastleLevelModel> CastleLevels { get; private set; }
        public Dictionary<int, TutorialStepModel> TutorialSteps { get; private set; }
        public Dictionary<RewardTypeCode, RewardTypeModel> RewardTypes { get; private set; }
        public IGameDataFactory<RewardModel, string> Rewards { get; }
        /// <summary>
        /// Unlike the other integer-keyed dictionaries, this one is keyed on each model's Level.
        /// </summary>
        public Dictionary<int, CorruptionLevelModel> CorruptionLevels { get; private set; }
        public IGameDataFactory<AttributeModel, AttributeEnum> Attributes { get; }
        public IGameDataFactory<TowerModel, string> Towers { get; }
        public IGameDataFactory<SpeakerFaceModel, string> SpeakerFaces { get; }
        public IGameDataFactory<BuffModel, string> Buffs { get; }
        public Dictionary<string, BuffGroupModel> BuffGroups { get; private set; }
        public IGameDataFactory<WeatherModel, string> Weathers { get; }
        public IGameDataFactory<QuestModel, string> Quests { get; }
        public Dictionary<string, CardFormModel> CardFormPresets { get; private set; }
        public Dictionary<string, PlayerKeyModel> PlayerKeys { get; private set; }
        public Dictionary<int, ActModel> Acts { get; private set; }

        /// <summary>
        /// Starts as the very list object held by the loaded model; AddResolution later swaps it
        /// for a new sorted list.
        /// </summary>
        public List<ResolutionModel> Resolutions { get; private set; }
        public IGameDataFactory<DictateModel, string> Dictates { get; }
        public IGameDataFactory<WeaponModel, string> Weapons { get; }
        public IGameDataFactory<ElementModel, ElementCode> Elements { get; }
        public IGameDataFactory<VillageModel, ElementCode> Villages { get; }
        /// <summary>
        /// Exposed as its concrete type rather than the factory interface, and built from the
        /// element power list alone without the whole model.
        /// </summary>
        public ElementPowerGameDataFactory ElementPowers { get; }
        public IGameDataFactory<CommanderModel, string> Commanders { get; }
        public IGameDataFactory<QuestionModel, string> Questions { get; }
        public IGameDataFactory<VaultOpenViewModel, string> VaultOpenViews { get; }
        public IGameDataFactory<StoryPartModel, string> StoryParts { get; }
        public IGameDataFactory<TutorialEventModel, string> TutorialEvents { get; }
        public IGameDataFactory<NotifyMessageModel, string> NotifyMessages { get; }

        public IGameDataFactory<DecorationCollectionModel, string> DecorationCollections { get; }
        public IGameDataFactory<AntiDecorationFieldModel, string> AntiDecorationFields { get; }
        public IGameDataFactory<IWonderModel, string> Wonders { get; }
        public IGameDataFactory<IRelicModel, string> Relics { get; }
        public IGameDataFactory<ICircleModel, string> Circles { get; }
        public IGameDataFactory<IContractModel, string> Contracts { get; }
        
        /// <summary>
        /// The loaded model's own list, not a copy, so changes through this property also show in
        /// the model.
        /// </summary>
        public List<StoryPageModel> StoryPages { get; }

        public IGameDataFactory<AnimationPresetModel, string> AnimationPresets { get; }
        public IGameDataFactory<IBorealProductModel, string> BorealProducts { get; }
        public IGameDataFactory<DamageEffectModel,string> DamageEffects { get; }
        public IGameDataFactory<BorealWeaponModel,string> BorealWeapons { get; }
        public IGameDataFactory<BorealPotionModel, string> BorealPotions { get; }
        public IGameDataFactory<AnimationWithEventModel, string> AnimationsWithEvents { get; }
        public IGameDataFactory<BorealLevelModel, string> BorealLevels { get; }

        /// <summary>
        /// Copied by reference from the loaded model, like the other settings objects below; only
        /// Settings is validated in the constructor.
        /// </summary>
        public Settings Settings { get; }
        public SoundSettings SoundSettings { get; }
        public UiSettings UiSettings { get; }
        public OrxTacticSettings OrxTacticSettings { get; }

        /// <summary>
        /// Order matters here: the dictionaries must exist before the fill loops, Instance must be
        /// set before the factories are built, and card precalculation and validation must come
        /// after every collection they touch has been created.
        /// </summary>
        public GameDataManager(IDataLoader dataLoader)
        {
            Init();
            // The factories validate their items against Instance, so it is this manager from here.
            Instance = this;

            // The single load of all game data; every factory and dictionary below reads from this
            // one model.
            var gameData = dataLoader.LoadAll<GameDataModel>("GameData");
            _gameData = gameData;
            // Each base factory receives its list from the model, the whole model, and the name of
            // the file the list comes from.
            VaultCollections = new BaseGameDataFactory<VaultCollectionModel, string>(gameData.VaultCollections, gameData, "VaultCollections.yaml");
            SideBuildingCollections = new BaseGameDataFactory<SideBuildingCollectionModel, string>(gameData.SideBuildingCollections, gameData, "SideBuildingCollections.yaml");
            OrxSpawnPointCollections = new BaseGameDataFactory<SpawnPointCollectionModel, string>(gameData.OrxSpawnPointCollections, gameData, "OrxSpawnPointCollections.yaml");
            OrxSpawnTimeCollections = new BaseGameDataFactory<SpawnTimeCollectionModel, string>(gameData.OrxSpawnTimeCollections, gameData, "OrxSpawnTimeCollections.yaml");
            StartLocations = new BaseGameDataFactory<StartLocationModel, string>(gameData.StartLocations, gameData, "StartLocations.yaml");
            OrxClanCollections = new BaseGameDataFactory<OrxClanCollectionModel, string>(gameData.OrxClanCollections, gameData, "OrxClanCollections.yaml");
            Speeches = new BaseGameDataFactory<SpeechModel, string>(gameData.Speeches, gameData, "Speeches.yaml");
            InGameEvents = new BaseGameDataFactory<InGameEventModel, InGameEventCode>(gameData.InGameEvents, gameData, "InGameEvents.yaml");
            Tooltips = new BaseGameDataFactory<TooltipsModel, string>(gameData.Tooltips, gameData, "Tooltips.yaml");
            Camps = new BaseGameDataFactory<CampModel, string>(gameData.Camps, gameData, "Camps.yaml");
            CampTemplates = new BaseGameDataFactory<CampModel, string>(gameData.CampTemplates, gameData, "CampTemplates.yaml");
            Spells = new BaseGameDataFactory<SpellModel, string>(gameData.Spells, gameData, "Spells.yaml");
            Items = new BaseGameDataFactory<ItemModel, string>(gameData.Items, gameData, "Items.yaml");
            Statuses = new BaseGameDataFactory<StatusModel, string>(gameData.Statuses, gameData, "Statuses.yaml");
            Artifacts = new BaseGameDataFactory<ArtifactModel, string>(gameData.Artifacts, gameData, "Artifacts.yaml");
            Ascensions = new BaseGameDataFactory<AscensionModel, string>(gameData.Ascensions, gameData, "Ascensions.yaml");
            NodeViews = new BaseGameDataFactory<NodeViewModel, string>(gameData.NodeViews, gameData, "NodeViews.yaml");
            ShopNodes = new BaseGameDataFactory<ShopNodeModel, string>(gameData.ShopNodes, gameData, "ShopNodes.yaml");
            // Takes its arguments in a different order and also receives the raw reward list,
            // since the Rewards factory itself is built only further down.
            UnlockableShopNodes = new UnlockableShopNodeGameDataFactory(gameData.UnlockableShopNodes, "UnlockableShopNodes.yaml",gameData.Rewards, gameData);
            UpgradeNodes = new BaseGameDataFactory<UpgradeNodeModel, string>(gameData.UpgradeNodes, gameData, "UpgradeNodes.yaml");
            EnchantNodes = new BaseGameDataFactory<EnchantNodeModel, string>(gameData.EnchantNodes, gameData, "EnchantNodes.yaml");
            RewardNodes = new BaseGameDataFactory<RewardNodeModel, string>(gameData.RewardNodes, gameData, "RewardNodes.yaml");
            Soils = new BaseGameDataFactory<SoilModel, string>(gameData.Soils, gameData, "Soils.yaml");
            Borders = new BaseGameDataFactory<BorderModel, string>(gameData.Borders, gameData, "Borders.yaml");
            Grounds = new BaseGameDataFactory<GroundModel, string>(gameData.Grounds, gameData, "Grounds.yaml");
            Enchants = new BaseGameDataFactory<EnchantModel, EnchantCode>(gameData.Enchants, gameData, "Enchants.yaml");
            Tiles = new BaseGameDataFactory<TileModel, string>(gameData.Tiles, gameData, "Tiles.yaml");
            Obstacles = new BaseGameDataFactory<ObstacleModel, ObstacleCode>(gameData.Obstacles, gameData, "Obstacles.yaml");
            Maps = new BaseGameDataFactory<MapModel, string>(gameData.Maps, gameData, "Maps.yaml");
            OrxBosses = new BaseGameDataFactory<OrxBossModel, string>(gameData.OrxBosses, gameData, "OrxBosses.yaml");
            OrxCommanders = new BaseGameDataFactory<OrxCommanderModel, string>(gameData.OrxCommanders, gameData, "OrxCommanders.yaml");
            Quests = new BaseGameDataFactory<QuestModel, string>(gameData.Quests, gameData, "Quests.yaml");
            Commanders = new BaseGameDataFactory<CommanderModel, string>(gameData.Commanders, gameData, "Commanders.yaml");
            Questions = new BaseGameDataFactory<QuestionModel, string>(gameData.Questions, gameData, "Questions.yaml");
            VaultOpenViews = new BaseGameDataFactory<VaultOpenViewModel, string>(gameData.VaultOpenViews, gameData, "VaultOpenViews.yaml");
            StoryParts = new BaseGameDataFactory<StoryPartModel, string>(gameData.StoryParts, gameData, "StoryParts.yaml");
            TutorialEvents = new BaseGameDataFactory<TutorialEventModel, string>(gameData.TutorialEvents, gameData, "TutorialEvents.yaml");
            NotifyMessages = new BaseGameDataFactory<NotifyMessageModel, string>(gameData.NotifyMessages, gameData, "NotifyMessages.yaml");
            DecorationCollections = new BaseGameDataFactory<DecorationCollectionModel, string>(gameData.DecorationCollections, gameData, "DecorationCollections.yaml");
            AntiDecorationFields = new BaseGameDataFactory<AntiDecorationFieldModel, string>(gameData.AntiDecorationFields, gameData, "AntiDecorationFields.yaml");
            Wonders = new BaseGameDataFactory<IWonderModel, string>(gameData.Wonders, gameData, "Wonders.yaml");
            Relics = new BaseGameDataFactory<IRelicModel, string>(gameData.Relics, gameData, "Relics.yaml");
            Circles = new BaseGameDataFactory<ICircleModel, string>(gameData.Circles, gameData, "Circles.yaml");
            Contracts = new BaseGameDataFactory<IContractModel, string>(gameData.Contracts, gameData, "Contracts.yaml");
            // The source label here names a folder of files rather than a single file.
            AnimationPresets = new BaseGameDataFactory<AnimationPresetModel, string>(gameData.AnimationPresets, gameData, "UnitAtlases yaml folder");
            BorealProducts = new BaseGameDataFactory<IBorealProductModel, string>(gameData.BorealProducts, gameData, "BorealProducts.yaml");
            DamageEffects = new BaseGameDataFactory<DamageEffectModel, string>(gameData.DamageEffects, gameData, "DamageEffects.yaml");
            BorealWeapons = new BaseGameDataFactory<BorealWeaponModel, string>(gameData.BorealWeapons, gameData, "BorealWeapons.yaml");
            BorealPotions = new BaseGameDataFactory<BorealPotionModel, string>(gameData.BorealPotions, gameData, "BorealPotions.yaml");
            AnimationsWithEvents = new BaseGameDataFactory<AnimationWithEventModel, string>(gameData.AnimationsWithEvents, gameData, "AnimationsWithEvents.yaml");
            BorealLevels = new BaseGameDataFactory<BorealLevelModel, string>(gameData.BorealLevels, gameData, "BorealLevels.yaml");

            // Dictionary.Add throws on a repeated code, so a duplicate card pack code stops
            // construction here; the same holds for every fill loop below.
            foreach (var model in gameData.CardPacks)
            {
                CardPacks.Add(model.Code, model);
            }

            foreach (var model in gameData.Bullets)
            {
                Bullets.Add(model.Code, model);
            }

            // Cards and templates use the card-specific factory, whose precalculation step runs
            // later once tiles, camps, buildings and orxes exist.
            Cards = new CardGameDataFactory(gameData.Cards, gameData);
            CardTemplates = new CardGameDataFactory(gameData.CardTemplates, gameData);
            // One factory over two source lists, buildings and vaults, each with its own file
            // name.
            Buildings = new BuildingGameDataFactory(gameData.Buildings, "Buildings.yaml", gameData.Vaults, "Vaults.yaml", gameData);
            Plugins = new BaseGameDataFactory<PluginModel, string>(gameData.Plugins, gameData, "Plugins.yaml");
            Perks = new BaseGameDataFactory<PerkModel, string>(gameData.Perks, gameData, "Perks.yaml");
            PerkTemplates = new BaseGameDataFactory<PerkTemplateModel, string>(gameData.PerkTemplates, gameData, "PerkTemplates.yaml");
            // Built from the biome list rather than a sub-biome list, and unlike most factories it
            // is not given the whole model.
            SubBiomes = new SubBiomeGameDataFactory(gameData.Biomes, "Biomes.yaml");
            Attributes = new BaseGameDataFactory<AttributeModel, AttributeEnum>(gameData.Attributes, gameData, "Attributes.yaml");
            Orxes = new BaseGameDataFactory<OrxModel, string>(gameData.Orxes, gameData, "Orxes.yaml");
            OrxClans = new BaseGameDataFactory<OrxClanModel, string>(gameData.OrxClans, gameData, "OrxClans.yaml");
            Towers = new BaseGameDataFactory<TowerModel, string>(gameData.Towers, gameData, "Towers.yaml");

            Warriors = new BaseGameDataFactory<BaseUnitModel, string>(gameData.Warriors, gameData, "Warriors.yaml");
            WarriorTemplates = new BaseGameDataFactory<BaseUnitModel, string>(gameData.WarriorTemplates, gameData, "WarriorTemplates.yaml");
            Monsters = new BaseGameDataFactory<BaseUnitModel, string>(gameData.Monsters, gameData, "Monsters.yaml");
            Weathers = new BaseGameDataFactory<WeatherModel, string>(gameData.Weathers, gameData, "Weathers.yaml");
            SpeakerFaces = new BaseGameDataFactory<SpeakerFaceModel, string>(gameData.SpeakerFaces, gameData, "SpeakerFaces.yaml");
            Dictates = new BaseGameDataFactory<DictateModel, string>(gameData.Dictates, gameData, "Dictates.yaml");
            Weapons = new BaseGameDataFactory<WeaponModel, string>(gameData.Weapons, gameData, "Weapons.yaml");
            Elements = new BaseGameDataFactory<ElementModel, ElementCode>(gameData.Elements, gameData, "Elements.yaml");
            Villages = new BaseGameDataFactory<VillageModel, ElementCode>(gameData.Villages, gameData, "Villages.yaml");
            // Receives only the element power list.
            ElementPowers = new ElementPowerGameDataFactory(gameData.ElementPowers);

            // Each road is stored under its own Biomes array instance, so later lookups need that
            // same array.
            foreach (var model in gameData.Roads)
            {
                Roads.Add(model.Biomes, model);
            }

            // The same biome list also feeds the SubBiomes factory above.
            foreach (var model in gameData.Biomes)
            {
                Biomes.Add(model.Code, model);
            }

            foreach (var rune in gameData.Runes)
            {
                Runes.Add(rune.Code, rune);
            }

            foreach (var campaign in gameData.Campaigns)
            {
                Campaigns.Add(campaign.Code, campaign);
            }

            // Castle levels are keyed on an integer Code; a repeated level code throws.
            foreach (var model in gameData.CastleLevels)
            {
                CastleLevels.Add(model.Code, model);
            }

            foreach (var fraction in gameData.Fractions)
            {
                Fractions.Add(fraction.Code, fraction);
            }

            // Flattens the sub-fractions of every fraction into one factory; an example: fractions
            // holding two and three sub-fractions give five items, all labelled as coming from the
            // fractions file.
            SubFractions = new BaseGameDataFactory<SubFractionModel, string>(gameData.Fractions.SelectMany(x => x.SubFractions), gameData, "Fractions.yaml");

            foreach (var model in gameData.RewardTypes)
            {
                RewardTypes.Add(model.Code, model);
            }

            // Built after UnlockableShopNodes, which was handed the raw reward list for that
            // reason.
            Rewards = new BaseGameDataFactory<RewardModel, string>(gameData.Rewards, gameData, "Rewards.yaml");

            foreach (var model in gameData.TutorialSteps)
            {
                TutorialSteps.Add(model.Code, model);
            }

            // A repeated Level value throws here, even when the codes of the two models differ.
            foreach (var model in gameData.CorruptionLevels)
            {
                CorruptionLevels.Add(model.Level, model);
            }

            // Buff groups are filled before the Buffs factory, which itself takes the raw buff
            // group list.
            foreach (var buffGroup in gameData.BuffGroups)
            {
                BuffGroups.Add(buffGroup.Code, buffGroup);
            }

            foreach (var cardForm in gameData.CardFormPresets)
            {
                CardFormPresets.Add(cardForm.Code, cardForm);
            }

            foreach (var act in gameData.Acts)
            {
                Acts.Add(act.Code, act);
            }

            foreach (var key in gameData.PlayerKeys)
            {
                PlayerKeys.Add(key.Code, key);
            }

            // Missions and buffs are built last among the factories, just before the settings are
            // copied.
            Missions = new BaseGameDataFactory<MissionModel, string>(gameData.Missions, gameData, "Missions.yaml");
            // The buff factory takes both the buff list and the buff group list alongside the
            // whole model.
            Buffs = new BuffModelGameDataFactory(gameData.Buffs, gameData.BuffGroups, "Buffs.yaml", gameData);

            Settings = gameData.Settings;
            SoundSettings = gameData.SoundSettings;
            UiSettings = gameData.UiSettings;
            OrxTacticSettings = gameData.OrxTacticSettings;
            // Shares the model's list, so the first AddResolution call appends to the model's list
            // as well.
            Resolutions = gameData.Resolutions;
            // After this, the card and card-template factories are precalculated against the tile
            // items and the camp, building and orx factories, which is why those had to be built
            // first; only the card factory receives the card upgrades, the templates get null.
            StoryPages = gameData.StoryPages;
            (Cards as CardGameDataFactory).Precalculate(Tiles.Items, Camps, Buildings, Orxes, gameData.CardUpgrades);
            (CardTemplates as CardGameDataFactory).Precalculate(Tiles.Items, Camps, Buildings, Orxes, null);

            var buildingModelGameDataFactory = new BuildingGameDataFactory(gameData.Buildings, "Buildings.yaml", gameData.Vaults, "Vaults.yaml", gameData);
            buildingModelGameDataFactory.Precalculate();

            // Validation starts only once every factory and dictionary is filled, because each
            // call receives this whole manager.
            Buildings.Validate(this);
            Plugins.Validate(this);
            Cards.Validate(this);
            CardTemplates.Validate(this);
            Camps.Validate(this);
            CampTemplates.Validate(this);
            Items.Validate(this);
            Artifacts.Validate(this);
            NodeViews.Validate(this);
            ShopNodes.Validate(this);
            UnlockableShopNodes.Validate(this);
            RewardNodes.Validate(this);
            Soils.Validate(this);
            Grounds.Validate(this);
            UpgradeNodes.Validate(this);
            EnchantNodes.Validate(this);
            Missions.Validate(this);
            Maps.Validate(this);
            Enchants.Validate(this);
            Tiles.Validate(this);
            SubBiomes.Validate(this);
            Obstacles.Validate(this);
            StartLocations.Validate(this);
            Warriors.Validate(this);
            OrxClanCollections.Validate(this);
            Orxes.Validate(this);
            OrxBosses.Validate(this);
            Speeches.Validate(this);
            InGameEvents.Validate(this);
            Perks.Validate(this);
            Quests.Validate(this);
            Rewards.Validate(this);
            Weathers.Validate(this);
            Dictates.Validate(this);
            Weapons.Validate(this);
            Elements.Validate(this);
            Commanders.Validate(this);
            StoryParts.Validate(this);
            TutorialEvents.Validate(this);
            Buffs.Validate(this);
            DecorationCollections.Validate(this);
            AntiDecorationFields.Validate(this);
            // The one validation that takes no manager argument.
            Settings.Validate();
            VaultOpenViews.Validate(this);
            Towers.Validate(this);
            Contracts.Validate(this);
        }

        /// <summary>
        /// Appends a resolution and keeps the list ordered by width.
        /// </summary>
        public void AddResolution(ResolutionModel model)
        {
            // On the first call this still adds to the loaded model's list; later calls add to the
            // sorted copy made below.
            Resolutions.Add(model);
            // Replaces the list with a new sorted one, so a caller holding the old list does not
            // see the new order. OrderBy is stable, so equal widths keep insertion order; for
            // example, widths 1280 and 1920 plus a new 1600 become 1280, 1600, 1920.
            Resolutions = Resolutions.OrderBy(x => x.Width).ToList();
        }

        /// <summary>
        /// The card, building and artifact factories are told to rebuild their localized text. All
        /// are handed the model loaded in the constructor.
        /// </summary>
        public void ResetLocalizationCache()
        {
            Cards.ResetLocalizationCache(_gameData);
            Buildings.ResetLocalizationCache(_gameData);
            Artifacts.ResetLocalizationCache(_gameData);
        }

        /// <summary>
        /// Must run before the constructor's fill loops, because the dictionary properties are null
        /// until created here and Add on them would throw a NullReferenceException.
        /// </summary>
        private void Init()
        {
            Biomes = new Dictionary<BiomeCode, BiomeModel>();
            Roads = new Dictionary<BiomeCode[], RoadsModel>();
            Runes = new Dictionary<string, RuneModel>();
            Campaigns = new Dictionary<string, CampaignModel>();
            CardPacks = new Dictionary<string, CardPackModel>();
            Bullets = new Dictionary<string, BulletModel>();
            Fractions = new Dictionary<string, FractionModel>();
            CastleLevels = new Dictionary<int, CastleLevelModel>();
            TutorialSteps = new Dictionary<int, TutorialStepModel>();
            RewardTypes = new Dictionary<RewardTypeCode, RewardTypeModel>();
            CorruptionLevels = new Dictionary<int, CorruptionLevelModel>();
            BuffGroups= new Dictionary<string, BuffGroupModel>();
            CardFormPresets = new Dictionary<string, CardFormModel>();
            Acts = new Dictionary<int, ActModel>();
            PlayerKeys = new Dictionary<string, PlayerKeyModel>();
        }
    }
}
