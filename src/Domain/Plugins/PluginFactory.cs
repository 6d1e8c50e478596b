/*
 * Builds plugin objects from game-data plugin models. CreateBuildingPlugin turns a model attached
 * to a tile building into a building or trade plugin. CreateWorldPlugin looks a model up by its
 * code and turns it into a plugin that acts on the whole world. The constructor takes every
 * service, observer and messenger any plugin needs, and the factory calls none of them itself; it
 * only hands each one to the plugin constructors that ask for it. Both methods pick the class by
 * switching on the model's PluginType, build a new instance on every call, and throw
 * NotSupportedException for any type their own switch does not list.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Plugins.TradePlugins;
using Orx.Core.Domain.Plugins.WorldPlugins;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Plugins
{
    /// <summary>
    /// Holds no state beyond the injected dependencies, so two calls with the same model give two
    /// separate plugin objects that share the same service instances.
    /// </summary>
    public class PluginFactory
    {
        /// <summary>
        /// Each field is set once in the constructor and only read when it is passed to a plugin
        /// constructor; the notes on the following fields name the plugins that receive each one,
        /// which shows what a change to that dependency reaches.
        /// </summary>
        private readonly IMissionDataManager _missionDataManager;
        /// <summary>
        /// Every world plugin receives the messenger, and so do most building plugins; the building
        /// types built without it are CardToGold, CardForCard, CardToRandomRunes, AlleyHeroes,
        /// SpawnWonders, BorealCamp, Holiday, HolidaySage, TrainingCamp, HolidayEmpower and
        /// BuildingCastleVoidwalker.
        /// </summary>
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Goes to eight building plugins (GoldForTileDeploy, Village, CardToGold, Depository,
        /// GoldForInfluenceZone, Bazaar, Warchief, BorealShop) and five world plugins (KingLegacy,
        /// HerbalTea, WoodenToys, TalismanOfDuality, TaxPouch).
        /// </summary>
        private readonly GoldService _goldService;
        /// <summary>
        /// Passed only to the FreeItemForWaveDefeat building plugin and the
        /// WorldAddItemOnStartAndRedraw world plugin.
        /// </summary>
        private readonly ItemService _itemService;
        /// <summary>
        /// Passed to FreeItemForWaveDefeat, ApplyBuffToOrxOverTime and WorldRevenge.
        /// </summary>
        private readonly StatusObserver _statusObserver;
        private readonly IGameDataManager _gameDataManager;
        /// <summary>
        /// Used only by building plugins: Barracks, TradingPost, Bazaar and BorealShop.
        /// </summary>
        private readonly IObstacleObserver _obstacleObserver;
        /// <summary>
        /// Passed to Roof and to the FieldRepairs, WitchbaneAscension, FirstBlood and IronCurtain
        /// world plugins.
        /// </summary>
        private readonly WarriorService _warriorService;
        /// <summary>
        /// Passed to Forge, CardForCard, RestoreUseCount, CardToRandomRunes, CardForGoldCapacity,
        /// RoyalMarket and WorldAddCardsToDeckOnWaveSpawn.
        /// </summary>
        private readonly IPlayerDeckService _playerDeckService;
        /// <summary>
        /// Passed to Forge, CardToRandomRunes, WorldKingLegacy and WorldIronCurtain.
        /// </summary>
        private readonly CampaignService _campaignService;
        /// <summary>
        /// Only the Bazaar plugin receives the unit factory.
        /// </summary>
        private readonly UnitFactory _unitFactory;
        /// <summary>
        /// Passed to AddMissionPerkOnCastleAdded and to the FieldRepairs, WitchbaneAscension,
        /// FirstBlood and IronCurtain world plugins.
        /// </summary>
        private readonly CastleService _castleService;
        /// <summary>
        /// Passed to AddMissionPerkOnCastleAdded, BorealShop, Roof, WorldOverflowingCauldron and
        /// WorldHoldTheLine.
        /// </summary>
        private readonly PerkService _perkService;
        /// <summary>
        /// Only WorldAddPortalOnCastSpell receives this service.
        /// </summary>
        private readonly OrxPortalService _orxPortalService;
        /// <summary>
        /// Passed to ApplyBuffToOrxOverTime and WorldAddPortalOnCastSpell.
        /// </summary>
        private readonly DayNightService _dayNightService;
        /// <summary>
        /// Passed to Warchief and to the three holiday building plugins: Holiday, HolidaySage and
        /// HolidayEmpower.
        /// </summary>
        private readonly INomadLandService _nomadLandService;
        /// <summary>
        /// Shared by BastionVoidwalker and BuildingCastleVoidwalker.
        /// </summary>
        private readonly VoidwalkerObserver _voidwalkerObserver;
        /// <summary>
        /// Only the Roof plugin receives it.
        /// </summary>
        private readonly WorldService _worldService;
        /// <summary>
        /// Only the TrainingCamp plugin receives it.
        /// </summary>
        private readonly TrainingCampObserver _trainingCampObserver;
        /// <summary>
        /// Only the FightClub plugin receives it.
        /// </summary>
        private readonly FightClubService _fightClubService;
        /// <summary>
        /// Passed to FightClub and WorldHerbalTea.
        /// </summary>
        private readonly RedrawService _redrawService;
        /// <summary>
        /// Only WorldIllusionistInactivityPunishment receives it.
        /// </summary>
        private readonly ITargetObserver _targetObserver;
        /// <summary>
        /// Only WorldKingLegacy receives it.
        /// </summary>
        private readonly TileService _tileService;
        /// <summary>
        /// Only WorldHoldTheLine receives it.
        /// </summary>
        private readonly WaveService _waveService;
        /// <summary>
        /// Only WorldTalismanOfDuality receives it.
        /// </summary>
        private readonly ElementObserver _elementObserver;
        /// <summary>
        /// Only the AlleyHeroes plugin receives it.
        /// </summary>
        private readonly IAlleyHeroesService _alleyHeroesService;
        /// <summary>
        /// Only WorldWoodenToys receives it.
        /// </summary>
        private readonly DamageService _damageService;
        /// <summary>
        /// Only the plugin built for PluginType.Holiday receives it.
        /// </summary>
        private readonly IMissionPerkHolidaySuperObserver _missionPerkHolidaySuperObserver;
        /// <summary>
        /// Only the plugin built for PluginType.HolidaySage receives it.
        /// </summary>
        private readonly ISageHolidayObserver _sageHolidayObserver;

        /// <summary>
        /// No argument is checked for null; each is stored as given and handed on unchanged to the
        /// plugins that take it, so a null passes through here without error.
        /// </summary>
        public PluginFactory(IMissionDataManager missionDataManager,
                             MissionMessenger missionMessenger,
                             GoldService goldService,
                             ItemService itemService,
                             StatusObserver statusObserver,
                             IGameDataManager gameDataManager,
                             IObstacleObserver obstacleObserver,
                             WarriorService warriorService,
                             IPlayerDeckService playerDeckService,
                             CampaignService campaignService,
                             UnitFactory unitFactory,
                             CastleService castleService,
                             PerkService perkService,
                             OrxPortalService orxPortalService,
                             DayNightService dayNightService,
                             INomadLandService nomadLandService,
                             VoidwalkerObserver voidwalkerObserver,
                             WorldService worldService,
                             TrainingCampObserver trainingCampObserver,
                             FightClubService fightClubService,
                             RedrawService redrawService,
                             ITargetObserver targetObserver,
                             TileService tileService,
                             WaveService waveService,
                             IAlleyHeroesService alleyHeroesService,
                             ElementObserver elementObserver,
                             DamageService damageService,
                             IMissionPerkHolidaySuperObserver missionPerkHolidaySuperObserver,
                             ISageHolidayObserver sageHolidayObserver)
        {
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _itemService = itemService;
            _statusObserver = statusObserver;
            _gameDataManager = gameDataManager;
            _obstacleObserver = obstacleObserver;
            _warriorService = warriorService;
            _playerDeckService = playerDeckService;
            _campaignService = campaignService;
            _unitFactory = unitFactory;
            _castleService = castleService;
            _perkService = perkService;
            _orxPortalService = orxPortalService;
            _dayNightService = dayNightService;
            _nomadLandService = nomadLandService;
            _voidwalkerObserver = voidwalkerObserver;
            _worldService = worldService;
            _trainingCampObserver = trainingCampObserver;
            _fightClubService = fightClubService;
            _redrawService = redrawService;
            _targetObserver = targetObserver;
            _tileService = tileService;
            _alleyHeroesService = alleyHeroesService;
            _waveService = waveService;
            _elementObserver = elementObserver;
            _damageService = damageService;
            _missionPerkHolidaySuperObserver = missionPerkHolidaySuperObserver;
            _sageHolidayObserver = sageHolidayObserver;
        }

        /// <summary>
        /// Chooses the plugin class from pluginModel.Type, and each case passes only the
        /// dependencies its plugin constructor asks for. Most cases also pass the model and the
        /// building. preselectedCards reaches RoyalMarketPlugin and no other case. In the two cases
        /// that read entity.Location, a null entity throws NullReferenceException before any plugin
        /// is built.
        /// </summary>
        public IPlugin CreateBuildingPlugin(PluginModel pluginModel,
                                            ITileBuilding entity,
                                            HashSet<Guid> preselectedCards,
                                            MissionCard missionCard)
        {
            // World plugin types have no case in this switch and fall to the default throw, so
            // callers must send each model to the method that matches its type.
            switch (pluginModel.Type)
            {
                // GoldForTileDeploy and VillagePlugin get the same five arguments in the same
                // order; only the class built differs.
                case PluginType.GoldForTileDeploy:
                    return new GoldForTileDeployPlugin(pluginModel, 
                                                       entity, 
                                                       _missionDataManager, 
                                                       _missionMessenger, 
                                                       _goldService);

                case PluginType.VillagePlugin:
                    return new VillagePlugin(pluginModel,
                                             entity,
                                             _missionDataManager,
                                             _missionMessenger,
                                             _goldService);

                // No building is passed, so this plugin works from the model, messenger, item
                // service and status observer alone.
                case PluginType.FreeItemForWaveDefeat:
                    return new ItemForWaveDefeatPlugin(pluginModel,
                                                       _missionMessenger,
                                                       _itemService,
                                                       _statusObserver);

                // Among building types, only this case passes the day-night service.
                case PluginType.ApplyBuffToOrxOverTime:
                    return new ApplyBuffToOrxOverTimePlugin(pluginModel,
                                                            entity, 
                                                            _missionMessenger,
                                                            _statusObserver, 
                                                            _dayNightService,
                                                            _missionDataManager, 
                                                            _gameDataManager);

                case PluginType.Barracks:
                    return new BarracksPlugin(pluginModel,
                                              entity,
                                              _missionMessenger,
                                              _obstacleObserver,
                                              _missionDataManager,
                                              _gameDataManager);

                // A separate type from Barracks, built with a smaller set of inputs: no obstacle
                // observer and no game data manager.
                case PluginType.BarracksTrigger:
                    return new BarracksTriggerPlugin(pluginModel, 
                                                     entity, 
                                                     _missionMessenger,
                                                     _missionDataManager);

                case PluginType.Forge:
                    return new ForgePlugin(pluginModel,
                                           entity,
                                           _gameDataManager,
                                           _missionDataManager,
                                           _missionMessenger,
                                           _playerDeckService,
                                           _campaignService);

                // Built without the messenger; it gets only the model, the building and the gold
                // service.
                case PluginType.CardToGold:
                    return new CardToGoldPlugin(pluginModel, 
                                                entity, 
                                                _goldService);

                // Built without its model: it takes the building and the deck service. It matches
                // gold prices against the static GameDataManager.Instance card table itself, and
                // adds a random card of equal price to the draw deck at the building's location.
                case PluginType.CardForCard:
                    return new CardForCardPlugin(entity,
                                                 _playerDeckService);

                case PluginType.RestoreUseCount:
                    return new RestoreUseCountPlugin(pluginModel,
                                                     entity,
                                                     _playerDeckService,
                                                     _missionMessenger);

                // One of the building plugins that gets no messenger, though it takes deck,
                // campaign and both data managers.
                case PluginType.CardToRandomRunes:
                    return new CardToRandomRunesPlugin(pluginModel,
                                                       entity,
                                                       _playerDeckService,
                                                       _campaignService,
                                                       _gameDataManager,
                                                       _missionDataManager);

                // The plugin constructor parses Settings["Multiplier"] as a float with the
                // invariant culture, so a value float.Parse cannot read makes this call throw
                // FormatException.
                case PluginType.CardForGoldCapacity:
                    return new CardForGoldCapacityPlugin(pluginModel,
                                                         entity,
                                                         _gameDataManager,
                                                         _missionMessenger,
                                                         _missionDataManager,
                                                         _playerDeckService);

                case PluginType.Depository:
                    return new DepositoryPlugin(pluginModel,
                                                entity,
                                                _missionMessenger,
                                                _goldService);

                // Passes entity.Location instead of the building, so this plugin knows only the
                // building's position.
                case PluginType.GoldForInfluenceZone:
                    return new GoldForInfluenceZone(pluginModel,
                                                    entity.Location,
                                                    _missionDataManager,
                                                    _missionMessenger,
                                                    _goldService);

                // Built without the plugin model, like CardForCard and RoyalMarket.
                case PluginType.TradingPost:
                    return new TradingPostPlugin(entity,
                                                 _obstacleObserver,
                                                 _missionMessenger);

                // The building case with the most dependencies, eight in all, and the only one
                // that hands over the unit factory.
                case PluginType.Bazaar:
                    return new BazaarPlugin(pluginModel,
                                            entity,
                                            _obstacleObserver,
                                            _missionDataManager,
                                            _gameDataManager,
                                            _missionMessenger,
                                            _goldService,
                                            _unitFactory);

                // No building is passed; the plugin gets only the model, the messenger and the
                // mission data.
                case PluginType.Library:
                    return new LibraryPlugin(pluginModel,
                                             _missionMessenger,
                                             _missionDataManager);

                // No building is passed; this plugin works through the castle and perk services.
                case PluginType.AddMissionPerkOnCastleAdded:
                    return new AddMissionPerkOnCastleAddedPlugin(pluginModel,
                                                                 _missionMessenger,
                                                                 _gameDataManager,
                                                                 _castleService,
                                                                 _perkService);

                // The only consumer of preselectedCards, passed exactly as the caller gave it;
                // every other case leaves that argument untouched.
                case PluginType.RoyalMarket:
                    return new RoyalMarketPlugin(entity,
                                                 _missionMessenger,
                                                 _playerDeckService,
                                                 preselectedCards);

                case PluginType.AlleyHeroes:
                    return new AlleyHeroesPlugin(pluginModel,
                                                 _alleyHeroesService);

                // Gets the messenger as well as the voidwalker observer, unlike
                // BuildingCastleVoidwalker below, which takes only the observer.
                case PluginType.BastionVoidwalker:
                    return new BastionVoidwalkerPlugin(pluginModel,
                                                       entity,
                                                       _missionMessenger,
                                                       _voidwalkerObserver);

                // BastionRevenge and BastionBrander below receive identical argument lists.
                case PluginType.BastionRevenge:
                    return new BastionRevengePlugin(pluginModel,
                                                    entity,
                                                    _missionMessenger,
                                                    _gameDataManager);

                case PluginType.BastionBrander:
                    return new BastionBranderPlugin(pluginModel,
                                                    entity,
                                                    _missionMessenger,
                                                    _gameDataManager);

                case PluginType.FightClub:
                    return new FightClubPlugin(pluginModel,
                                               entity,
                                               _missionMessenger,
                                               _fightClubService,
                                               _redrawService);

                // Needs no service: only the model and the building.
                case PluginType.SpawnWonders:
                    return new SpawnWondersPlugin(pluginModel, 
                                                  entity);

                // Like GoldForInfluenceZone, gets the building's location rather than the
                // building.
                case PluginType.Warchief:
                    return new WarchiefPlugin(pluginModel,
                                              entity.Location,
                                              _gameDataManager,
                                              _goldService,
                                              _nomadLandService,
                                              _missionMessenger);

                case PluginType.BorealShop:
                    return new BorealShopPlugin(pluginModel, 
                                                entity,
                                                _gameDataManager, 
                                                _obstacleObserver,
                                                _missionMessenger, 
                                                _goldService,
                                                _perkService);

                // The smallest case; the plugin gets only its model.
                case PluginType.BorealCamp:
                    return new BorealCampPlugin(pluginModel);

                case PluginType.Roof:
                    return new RoofPlugin(pluginModel,
                                          entity,
                                          _missionMessenger,
                                          _worldService,
                                          _perkService,
                                          _missionDataManager,
                                          _warriorService);

                // PluginType.Holiday builds MissionPerkHolidayPlugin, the only plugin handed the
                // holiday super observer.
                case PluginType.Holiday:
                    return new MissionPerkHolidayPlugin(pluginModel,
                                                        entity,
                                                        _nomadLandService,
                                                        _missionPerkHolidaySuperObserver,
                                                        _gameDataManager);

                case PluginType.HolidaySage:
                    return new SageHolidayPlugin(pluginModel,
                                                 entity,
                                                 _nomadLandService,
                                                 _sageHolidayObserver);

                case PluginType.TrainingCamp:
                    return new TrainingCampPlugin(pluginModel, 
                                                  entity,
                                                  _trainingCampObserver);

                case PluginType.HolidayEmpower:
                    return new HolidayEmpowerPlugin(pluginModel,
                                                    entity, 
                                                    _nomadLandService);

                case PluginType.BuildingCastleVoidwalker:
                    return new BuildingCastleVoidwalkerPlugin(pluginModel, 
                                                              entity, 
                                                              _voidwalkerObserver);

                // Any type not named above, world types included, ends here with an exception
                // naming the type, so a new building PluginType needs its own case.
                default:
                    throw new NotSupportedException($"Unsupported Plugin type {pluginModel.Type}");
            }
        }

        /// <summary>
        /// Takes a code rather than a model, and has no building, so no world plugin receives an
        /// entity or a location.
        /// </summary>
        public IPlugin CreateWorldPlugin(string pluginCode)
        {
            // The model is read from the static GameDataManager.Instance table, not from the
            // injected _gameDataManager that several world plugins below receive.
            var pluginModel = GameDataManager.Instance.Plugins.GetItem(pluginCode);

            // Building types have no case here and fall to the default throw.
            switch (pluginModel.Type)
            {
                case PluginType.WorldIllusionistInactivityPunishment:
                    return new WorldIllusionistInactivityPunishment(pluginModel,
                                                                    _targetObserver,
                                                                    _missionMessenger);

                case PluginType.WorldAddCardsToDeckOnWaveSpawn:
                    return new WorldAddCardsToDeckOnWaveSpawnPlugin(pluginModel,
                                                                    _missionMessenger,
                                                                    _playerDeckService);

                case PluginType.WorldAddBuffToSpawnedUnit:
                    return new WorldAddBuffToSpawnedUnitPlugin(pluginModel,
                                                               _missionMessenger,
                                                               _gameDataManager);

                case PluginType.WorldAddPortalOnCastSpell:
                    return new WorldAddPortalOnCastSpellPlugin(pluginModel,
                                                               _missionMessenger,
                                                               _orxPortalService,
                                                               _dayNightService);

                // The only world plugin given the tile service; it also takes campaign, gold and
                // mission data.
                case PluginType.WorldKingLegacy:
                    return new WorldKingLegacyPlugin(pluginModel,
                                                     _missionMessenger,
                                                     _missionDataManager,
                                                     _campaignService,
                                                     _goldService,
                                                     _tileService);

                case PluginType.WorldAddItemOnStartAndRedraw:
                    return new WorldAddItemOnStartAndRedrawPlugin(pluginModel,
                                                                  _missionMessenger,
                                                                  _itemService);

                case PluginType.WorldRevenge:
                    return new WorldRevengePlugin(pluginModel,
                                                  _gameDataManager,
                                                  _missionMessenger,
                                                  _missionDataManager,
                                                  _statusObserver);

                case PluginType.WorldHerbalTea:
                    return new WorldHerbalTeaPlugin(pluginModel,
                                                    _missionMessenger,
                                                    _redrawService,
                                                    _goldService);

                // FieldRepairs, WitchbaneAscension, FirstBlood and IronCurtain all receive both
                // the castle and warrior services; IronCurtain also takes the campaign service.
                case PluginType.WorldFieldRepairs:
                    return new WorldFieldRepairsPlugin(pluginModel,
                                                       _missionMessenger,
                                                       _missionDataManager,
                                                       _warriorService,
                                                       _castleService);

                case PluginType.WorldWoodenToys:
                    return new WorldWoodenToysPlugin(pluginModel,
                                                     _damageService,
                                                     _goldService,
                                                     _missionDataManager,
                                                     _missionMessenger);

                case PluginType.WorldTalismanOfDuality:
                    return new WorldTalismanOfDualityPlugin(pluginModel,
                                                            _missionMessenger,
                                                            _goldService,
                                                            _elementObserver);

                case PluginType.WorldWitchbaneAscension:
                    return new WorldWitchbaneAscensionPlugin(pluginModel,
                                                             _gameDataManager,
                                                             _missionMessenger,
                                                             _missionDataManager,
                                                             _castleService,
                                                             _warriorService);

                case PluginType.WorldOverflowingCauldron:
                    return new WorldOverflowingCauldronPlugin(pluginModel,
                                                              _gameDataManager,
                                                              _missionMessenger,
                                                              _perkService);

                case PluginType.WorldTaxPouch:
                    return new WorldTaxPouchPlugin(pluginModel, 
                                                   _missionMessenger, 
                                                   _missionDataManager,
                                                   _goldService);

                case PluginType.WorldHoldTheLine:
                    return new WorldHoldTheLinePlugin(pluginModel,
                                                      _missionMessenger,
                                                      _gameDataManager,
                                                      _waveService,
                                                      _perkService);

                case PluginType.WorldFirstBlood:
                    return new WorldFirstBloodPlugin(pluginModel,
                                                     _missionMessenger,
                                                     _gameDataManager,
                                                     _missionDataManager,
                                                     _castleService,
                                                     _warriorService);

                case PluginType.WorldIronCurtain:
                    return new WorldIronCurtainPlugin(pluginModel,
                                                      _missionMessenger,
                                                      _gameDataManager,
                                                      _missionDataManager,
                                                      _campaignService,
                                                      _castleService,
                                                      _warriorService);

                // A world-plugin code whose model type has no case here throws, naming the type.
                default:
                    throw new NotSupportedException($"Unsupported Plugin type {pluginModel.Type}");
            }
        }
    }
}
