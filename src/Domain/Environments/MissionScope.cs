/*
 * Builds and tears down the per-mission object graph as static state. Start creates a fresh
 * messenger and one instance of each mission service and observer, passing each constructor only
 * objects created before it. It then starts the services that need it, runs the opening mission
 * transactions and hands the caller the main references through an out parameter. Only the
 * services that End must dispose are kept in static fields; End disposes them once and ignores
 * later calls until the next Start.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Helpers.SpellPlayStrategies;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Services.Plugins;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Missions;
using Orx.Core.Domain.Transactions.Wonders;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Environments
{
	public static class MissionScope
	{
		/// <summary>
		/// Guards End so that teardown runs only after a Start and only once per Start.
		/// </summary>
		static bool _isActive;

		/// <summary>
		/// Kept solely so End can dispose them; Start stores nothing else statically.
		/// </summary>
		static IPluginService _pluginService;
		static WarriorService _warriorService;
		static OrxService _orxService;
		static NomadLandService _nomadLandService;
		static IBorealShopService _borealShopService;
		static FogService _fogService;
		static IVillageService _villageService;
		static IDayNightService _dayNightService;

		/// <summary>
		/// Needs CampaignScope to be started first, since its campaign service and Campaign are
		/// read directly and passed to many constructors; GlobalScope must already supply game data
		/// and progress services.
		/// </summary>
		public static void Start(out MissionEnvironmentVariables missionEnvironmentVariables)
		{
			_isActive = true;
			var gameDataManager = GlobalScope.GameDataManager;
			var campaignService = CampaignScope.CampaignService;
			var storyProgressService = GlobalScope.StoryProgressService;
			var tutorialEventsProgressService = GlobalScope.TutorialEventsProgressService;

			// One messenger per mission; most services and observers below receive this same
			// instance and exchange mission events through it.
			var missionMessenger = new MissionMessenger();
			var fightClubService = new FightClubService();
			var silverAbacusService = new SilverAbacusService();
			var circleService = new CircleService(gameDataManager);
			// A single tick observer is shared by the chain-hit service, both unit and building
			// factories, path service, transaction service and mono service, so they all work
			// against the same instance.
			var tickObserver = new TickObserver();
			var questObserver = new QuestObserver();
			var deathObserver = new DeathObserver();
			var borealCombatObserver = new BorealCombatObserver();
			var contractService = new ContractService();
			var obstacleObserver = new ObstacleObserver(missionMessenger);
			var antiDecorationObserver = new AntiDecorationObserver(missionMessenger);
			var borealShopService = new BorealShopService(missionMessenger);
			var areaEffectObserver = new AreaEffectObserver(missionMessenger);
			var inGameEventService = new MissionInGameEventService(gameDataManager, missionMessenger);
			var itemService = new ItemService(missionMessenger, gameDataManager);
			var statusObserver = new StatusObserver(missionMessenger, gameDataManager);
			var neuroObserver = new NeuroObserver(missionMessenger, statusObserver);
			// Created before the mission because MissionService.CreateMission needs its
			// MissionArtifactSettings.
			var artifactService = new ArtifactService(campaignService, gameDataManager, missionMessenger);
			// The mission is built from campaign progress and artifact settings, then wrapped by
			// the data manager, which most later services take instead of the mission itself.
			var mission = MissionService.CreateMission(campaignService, missionMessenger, gameDataManager, storyProgressService, artifactService.MissionArtifactSettings);
			var dataManager = new MissionDataManager(mission, artifactService, campaignService.Campaign, gameDataManager);
			var buffService = new BuffService(dataManager, missionMessenger, gameDataManager);
			var elementObserver = new ElementObserver(mission, campaignService.Campaign, missionMessenger, dataManager, gameDataManager);
			var trainingCampObserver = new TrainingCampObserver(dataManager);
			var zoneService = new ZoneService(missionMessenger, dataManager);
			var motivationObserver = new MotivationObserver(missionMessenger, gameDataManager, dataManager);
			var randomService = new RandomService(dataManager);
			var dayNightService = new DayNightService(missionMessenger, dataManager);
			// The taunt-aware observer is the one shared target observer: target scanning, damage,
			// healing, damage forwarding, the world and the factories receive this instance.
			var targetObserver = new TargetObserverWithTaunt();
			var wonderTargetObserver = new WonderTargetObserver();
			var relicSlotObserver = new RelicSlotObserver();
			var targetScanBlockFactory = new TargetScanBlockFactory(gameDataManager, targetObserver, wonderTargetObserver, borealCombatObserver, relicSlotObserver) ;
			var fogService = new FogService(missionMessenger, dataManager);
			var damageForwardService = new DamageForwardService(dataManager, targetObserver);
			var perkService = new PerkService(dataManager, campaignService, gameDataManager, missionMessenger);
			var missionPerkHolidaySuperObserver = new MissionPerkHolidaySuperObserver(perkService, missionMessenger);
			var sageHolidayObserver = new SageHolidayObserver(missionMessenger, circleService);
			var voidwalkerObserver = new VoidwalkerObserver(missionMessenger, gameDataManager, statusObserver, perkService);
			var rangeService = new RangeService(missionMessenger, perkService) ;
			var healService = new HealService(targetObserver, missionMessenger);
			var damageService = new DamageService(targetObserver, missionMessenger, gameDataManager) ;
			// Chain hits depend on the damage and heal services, so those two are created first;
			// the chain-hit service in turn goes into the world, factories and transaction
			// service.
			var chainHitService = new ChainHitService(targetObserver, damageService, healService, missionMessenger, gameDataManager, tickObserver);
			var buffFactory = new BuffFactory(gameDataManager, missionMessenger, perkService, buffService, dataManager, neuroObserver, damageService);
			var revealObserver = new RevealObserver(missionMessenger, gameDataManager);
			// The world gathers the observers and combat services above; WorldService and
			// GoldService are built on top of it.
			var missionWorld = new MissionWorld(missionMessenger, gameDataManager, areaEffectObserver, statusObserver,
				itemService, perkService, damageForwardService, chainHitService, dataManager, buffFactory, targetObserver, buffService, deathObserver);
			var worldService = new WorldService(dataManager, missionWorld);
			var waveService = new WaveService(mission, missionMessenger, gameDataManager, itemService, statusObserver);
			var missionStatisticService = new MissionStatisticService(missionMessenger, dataManager, waveService);
			var soilService = new SoilService(missionMessenger, fogService, waveService, dataManager, gameDataManager, obstacleObserver, antiDecorationObserver);
			var reserveLocationService = new ReserveLocationService(soilService, waveService, dataManager);
			var buildingFactory = new BuildingFactory(gameDataManager, missionStatisticService, perkService,
				damageForwardService, chainHitService, missionMessenger, obstacleObserver, antiDecorationObserver,
				targetObserver, dataManager, areaEffectObserver, itemService, buffService, buffFactory, revealObserver, tickObserver, deathObserver,
				wonderTargetObserver, reserveLocationService, fogService, neuroObserver);
			var buildingService = new BuildingService(buildingFactory, gameDataManager, dataManager, missionMessenger);
			// Depends on the building service and is in turn used by the spell play strategies and
			// transactions.
			var fortificationService = new FortificationService(gameDataManager, buildingService);
			var goldService = new GoldService(missionMessenger, missionWorld, artifactService.MissionArtifactSettings);
			var castleService = new CastleService();
			var warriorService = new WarriorService(missionMessenger, dataManager);
			var spellPlayStrategyFactories = new SpellPlayStrategyFactory(gameDataManager, fortificationService, castleService, dataManager, circleService,
				wonderTargetObserver, warriorService, targetObserver);
			var missionTutorialService = new MissionTutorialService(missionMessenger, gameDataManager, tutorialEventsProgressService, campaignService, waveService, dataManager);
			var pathService = new PathService(dataManager, obstacleObserver, tickObserver, missionMessenger);
			var nomadLandService = new NomadLandService();
			// The player deck depends on the spell play strategy factory and the gold, item,
			// castle and nomad land services, so it is created after them; blocked locations,
			// redraws, units, villages, plugins and vaults depend on it.
			var playerDeckService = new  PlayerDeckService(missionMessenger, campaignService, randomService, gameDataManager, goldService, dataManager, itemService, castleService,
				buffService, nomadLandService, spellPlayStrategyFactories);
			var blockedLocationService = new BlockedLocationService(gameDataManager, dataManager, missionMessenger, soilService, nomadLandService, playerDeckService);
			var redrawService = new RedrawService(playerDeckService, dataManager, missionMessenger, waveService);
			var castleNameService = new CastleNameService(randomService);
			var borealNameService = new BorealNameService(randomService);
			// The unit factory needs most combat, pathing, deck and naming services, so it comes
			// after them; OrxService, WonderFactory and PluginFactory then take it.
			var unitFactory = new UnitFactory(missionMessenger, gameDataManager, targetObserver, pathService, missionStatisticService,
				itemService, perkService, damageForwardService, chainHitService, fogService, rangeService, damageService, dataManager, reserveLocationService,
				obstacleObserver, playerDeckService, dayNightService, buffFactory, buffService, revealObserver, borealShopService, wonderTargetObserver,
				targetScanBlockFactory, tickObserver, deathObserver, healService, borealCombatObserver, relicSlotObserver, borealNameService);
			var orxService = new OrxService(missionMessenger, dataManager, unitFactory, gameDataManager, perkService, campaignService);
			var wonderFactory = new WonderFactory(gameDataManager, missionMessenger, antiDecorationObserver, unitFactory, pathService, buildingFactory, perkService);
			var wonderService = new WonderService(gameDataManager, dataManager, missionMessenger, soilService, wonderFactory);
			var villageService = new VillageService(mission, gameDataManager, missionStatisticService, damageForwardService, chainHitService, missionMessenger, obstacleObserver,
				antiDecorationObserver, fogService, targetObserver, revealObserver, waveService, reserveLocationService, playerDeckService, dataManager,
				campaignService, perkService, soilService, questObserver, deathObserver);
			var tileService = new TileService(gameDataManager, dataManager, missionMessenger, soilService, reserveLocationService,
				buildingService, perkService, goldService, areaEffectObserver, castleService, targetObserver, obstacleObserver,
				missionStatisticService, damageForwardService, chainHitService, antiDecorationObserver, blockedLocationService, villageService);
			var orxPortalService = new OrxPortalService(dataManager, missionMessenger, orxService, reserveLocationService, tileService);
			var alleyHeroesService = new AlleyHeroesService(statusObserver, missionMessenger, redrawService);
			var pluginFactory = new PluginFactory(dataManager, missionMessenger, goldService, itemService, statusObserver,
				gameDataManager, obstacleObserver, warriorService, playerDeckService, campaignService, unitFactory, castleService,
				perkService, orxPortalService, dayNightService, nomadLandService, voidwalkerObserver, worldService,
				trainingCampObserver, fightClubService, redrawService, targetObserver, tileService, waveService,
				alleyHeroesService, elementObserver, damageService, missionPerkHolidaySuperObserver, sageHolidayObserver);
			// Only takes the messenger; it is stored statically so End can dispose it.
			var pluginService = new PluginService(missionMessenger);
			var vaultService = new VaultService(missionMessenger, gameDataManager, obstacleObserver, missionStatisticService,
				playerDeckService, dataManager, campaignService, perkService, damageForwardService, chainHitService,
				antiDecorationObserver, questObserver, reserveLocationService, deathObserver);
			var orxDeckService = new OrxDeckService(dataManager, campaignService, missionMessenger, goldService, itemService, castleService, waveService, randomService, nomadLandService, gameDataManager, spellPlayStrategyFactories);
			var bossService = new BossService(missionMessenger, orxService, soilService, pathService, castleService, reserveLocationService, dataManager,
				orxPortalService, tileService);
			var missionService = new MissionService(missionMessenger, campaignService, missionStatisticService, dataManager, bossService, blockedLocationService, targetObserver, warriorService);
			var missionWorldPluginsService = new MissionWorldPluginsService(dataManager, pluginFactory, missionMessenger);
			var towerPlaceholderService = new TowerPlaceholderService();
			// The transaction service receives nearly the whole graph, since transactions such as
			// the two processed below act on the mission through it.
			var transactionService = new TransactionService(missionMessenger, gameDataManager, buildingService, dataManager, obstacleObserver, missionStatisticService,
				perkService, damageForwardService, chainHitService, antiDecorationObserver, targetObserver, areaEffectObserver, goldService, reserveLocationService,
				villageService, castleService, tileService, blockedLocationService, playerDeckService, soilService, waveService, itemService, statusObserver, inGameEventService,
				artifactService, wonderService, campaignService, pluginService, fortificationService, orxDeckService, redrawService, questObserver, towerPlaceholderService,
				tickObserver, buffFactory, buffService, revealObserver, neuroObserver, castleNameService, warriorService, pathService, unitFactory, trainingCampObserver,
				motivationObserver, fightClubService, missionService, deathObserver, orxService, silverAbacusService, damageService, pluginFactory, circleService, relicSlotObserver, contractService,
				nomadLandService, borealNameService);
			// Created last because it wraps the transaction service together with the tick,
			// plugin, world, fog, gold and deck pieces.
			var monoService = new MonoService(missionMessenger, transactionService, tickObserver, missionWorldPluginsService, fogService, goldService, worldService, playerDeckService, pluginService, deathObserver);

			// Stored before the Start calls; the other disposable services are stored after them.
			_villageService = villageService;
			// Start calls run only after every object exists, so each Start runs with all its
			// constructor dependencies already built; they run in this fixed order.
			dayNightService.Start();
			fogService.Start();
			rangeService.Start();
			waveService.Start();
			goldService.Start();
			playerDeckService.Start();
			redrawService.Start();
			// Unlike the others, the statistic service receives the warrior service at start
			// rather than in its constructor.
			missionStatisticService.Start(warriorService);
			missionService.Start();
			orxService.Start();
			bossService.Start();
			inGameEventService.Start();
			zoneService.Start();
			warriorService.Start();
			missionTutorialService.Start();
			pathService.Start();
			_warriorService = warriorService;
			_orxService = orxService;
			_nomadLandService = nomadLandService;
			_pluginService = pluginService;
			_borealShopService = borealShopService;
			_fogService = fogService;
			_dayNightService = dayNightService;

			// The cache reset follows the Start calls and precedes the opening transactions.
			missionMessenger.ResetCache();
			// The mission start transaction is processed before the initial wonders are spawned.
			transactionService.Process(new StartMissionTransaction(mission));
			transactionService.Process(new SpawnInitialMissionWonders(mission));
			// The caller gets its references only through this out value; apart from the eight
			// disposable services, MissionScope keeps none of them.
			missionEnvironmentVariables = new MissionEnvironmentVariables(dataManager, missionMessenger, elementObserver, antiDecorationObserver, statusObserver,
				playerDeckService, worldService, redrawService, soilService, pathService, fogService, bossService, warriorService,
				orxService, goldService, waveService, itemService, castleService, perkService, dayNightService, damageService,
				missionService, missionStatisticService, nomadLandService, targetObserver, monoService, blockedLocationService, _villageService, orxDeckService,
				transactionService, healService, circleService, wonderService, borealShopService);
		}

		/// <summary>
		/// Disposes the eight services stored by Start; objects not kept in static fields are not
		/// disposed here.
		/// </summary>
		public static void End()
		{
			// Returns early when no mission is active, so a second End or an End before any Start
			// does nothing.
			if (!_isActive)
			{
				return;
			}

			// The flag is cleared before disposal, so a repeated End call is ignored even if a
			// Dispose call throws.
			_isActive = false;
			// The static references are not cleared after disposal and stay until the next Start
			// replaces them.
			_dayNightService.Dispose();
			_pluginService.Dispose();
			_warriorService.Dispose();
			_orxService.Dispose();
			_nomadLandService.Dispose();
			_borealShopService.Dispose();
			_fogService.Dispose();
			_villageService.Dispose();
		}
	}
}
