/*
 * Holds every mission service, observer, factory and data manager that transactions reach through
 * IContext. TransactionService builds one from its own constructor arguments and passes it to each
 * TryProcess call. All properties are get-only and set once in the constructor, so a given Context
 * refers to the same service instances for its whole life. Some properties are typed by interface
 * and others by concrete class, so only the interface-typed ones can be backed by a different
 * implementation.
 */
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Services.Plugins;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Transactions
{
  public class Context : IContext
  {
    /// <summary>
    /// Read-only game definitions looked up by code, e.g. the start locations, tiles, buildings,
    /// plugins and settings that SpawnInitialMissionWonders walks.
    /// </summary>
    public IGameDataManager GameDataManager { get; }
    /// <summary>
    /// The same messenger that TransactionService uses to publish the outbox after its queue is
    /// drained.
    /// </summary>
    public MissionMessenger MissionMessenger { get; }
    public IMissionDataManager MissionDataManager { get; }
    public BuildingService BuildingService { get; }
    /// <summary>
    /// Exposed as an interface here, while TransactionService receives the concrete
    /// ObstacleObserver and passes it through.
    /// </summary>
    public IObstacleObserver ObstacleObserver { get; }
    public MissionStatisticService MissionStatisticService { get; }
    public IPerkService PerkService { get; }
    public IDamageForwardService DamageForwardService { get; }
    public ChainHitService ChainHitService { get; }
    public IAntiDecorationObserver AntiDecorationObserver { get; }
    public ITargetObserver TargetObserver { get; }
    public AreaEffectObserver AreaEffectObserver { get; }
    public GoldService GoldService { get; }
    public ReserveLocationService ReserveLocationService { get; }
    public IVillageService VillageService { get; }
    public CastleService CastleService { get; }
    public TileService TileService { get; }
    public BlockedLocationService BlockedLocationService { get; }
    public IPlayerDeckService PlayerDeckService { get; }
    public SoilService SoilService { get; }
    public WaveService WaveService { get; }
    public ItemService ItemService { get; }
    public StatusObserver StatusObserver { get; }
    public MissionInGameEventService MissionInGameEventService { get; }
    public ArtifactService ArtifactService { get; }
    public IWonderService WonderService { get; }
    public CampaignService CampaignService { get; }
    public IPluginService PluginService { get; }
    public FortificationService FortificationService { get; }
    public OrxDeckService OrxDeckService { get; }
    public IQuestObserver QuestObserver { get; }
    public RedrawService RedrawService { get; }
    public TowerPlaceholderService TowerPlaceholderService { get; }
    /// <summary>
    /// Holds ActiveBerserkOrxUnitCollection, from which the bloodlust transaction removes a berserk
    /// unit that has no attacked targets left.
    /// </summary>
    public ITickObserver TickObserver { get; }
    public IBuffFactory BuffFactory { get; }
    public IBuffService BuffService { get; }
    public RevealObserver RevealObserver { get; }
    public INeuroObserver NeuroObserver { get; }
    public CastleNameService CastleNameService { get; }
    public BorealNameService BorealNameService { get; }
    public WarriorService WarriorService { get; }
    public PathService PathService { get; }
    public UnitFactory UnitFactory { get; }
    public TrainingCampObserver TrainingCampObserver { get; }
    public MotivationObserver MotivationObserver { get; }
    public FightClubService FightClubService { get; }
    public MissionService MissionService { get; }
    /// <summary>
    /// Its DeadPerTickIds set is what the bloodlust transaction checks to count a berserk unit's
    /// kills.
    /// </summary>
    public IDeathObserver DeathObserver { get; }
    /// <summary>
    /// Supplies BloodlastPerkTemplate, the perk that is scaled by a berserk unit's total kill
    /// count.
    /// </summary>
    public OrxService OrxService { get; }
    public ISilverAbacusService SilverAbacusService { get; }
    public DamageService DamageService { get; }
    public ICircleService CircleService { get; }
    public PluginFactory PluginFactory { get; }
    public IRelicSlotObserver RelicSlotObserver { get; }
    public IContractService ContractService { get; }
    public INomadLandService NomadLandService { get; }
    
    /// <summary>
    /// Arguments are matched by position, and the parameter order differs from the property order:
    /// redrawService comes before questObserver, pluginFactory before circleService, and
    /// borealNameService is last. Callers must follow this parameter list, not the property list.
    /// </summary>
    public Context(IGameDataManager gameDataManager,
      MissionMessenger missionMessenger,
      IMissionDataManager missionDataManager,
      BuildingService buildingService,
      IObstacleObserver obstacleObserver,
      MissionStatisticService missionStatisticService,
      IPerkService perkService,
      IDamageForwardService damageForwardService,
      ChainHitService chainHitService,
      IAntiDecorationObserver antiDecorationObserver,
      ITargetObserver targetObserver,
      AreaEffectObserver areaEffectObserver,
      GoldService goldService,
      ReserveLocationService reserveLocationService,
      IVillageService villageService,
      CastleService castleService,
      TileService tileService,
      BlockedLocationService blockedLocationService,
      IPlayerDeckService playerDeckService,
      SoilService soilService,
      WaveService waveService,
      ItemService itemService,
      StatusObserver statusObserver,
      MissionInGameEventService missionInGameEventService,
      ArtifactService artifactService,
      IWonderService wonderService,
      CampaignService campaignService,
      IPluginService pluginService,
      FortificationService fortificationService,
      OrxDeckService orxDeckService,
      RedrawService redrawService,
      IQuestObserver questObserver,
      TowerPlaceholderService towerPlaceholderService,
      ITickObserver tickObserver,
      IBuffFactory buffFactory,
      IBuffService buffService,
      RevealObserver revealObserver,
      INeuroObserver neuroObserver,
      CastleNameService castleNameService,
      WarriorService warriorService,
      PathService pathService,
      UnitFactory unitFactory,
      TrainingCampObserver trainingCampObserver,
      MotivationObserver motivationObserver,
      FightClubService fightClubService,
      MissionService missionService,
      IDeathObserver deathObserver,
      OrxService orxService,
      ISilverAbacusService silverAbacusService,
      DamageService damageService,
      PluginFactory pluginFactory,
      ICircleService circleService,
      IRelicSlotObserver relicSlotObserver,
      IContractService contractService,
      INomadLandService nomadLandService,
      BorealNameService borealNameService)
    {
      // Each parameter is stored as given, with no null check, so a missing service only shows up
      // when a transaction first uses that property.
      GameDataManager = gameDataManager;
      MissionMessenger = missionMessenger;
      MissionDataManager = missionDataManager;
      BuildingService = buildingService;
      ObstacleObserver = obstacleObserver;
      MissionStatisticService = missionStatisticService;
      PerkService = perkService;
      DamageForwardService = damageForwardService;
      ChainHitService = chainHitService;
      AntiDecorationObserver = antiDecorationObserver;
      TargetObserver = targetObserver;
      AreaEffectObserver = areaEffectObserver;
      GoldService = goldService;
      ReserveLocationService = reserveLocationService;
      VillageService = villageService;
      CastleService = castleService;
      TileService = tileService;
      BlockedLocationService = blockedLocationService;
      PlayerDeckService = playerDeckService;
      SoilService = soilService;
      WaveService = waveService;
      ItemService = itemService;
      StatusObserver = statusObserver;
      MissionInGameEventService = missionInGameEventService;
      ArtifactService = artifactService;
      WonderService = wonderService;
      CampaignService = campaignService;
      PluginService = pluginService;
      FortificationService = fortificationService;
      OrxDeckService = orxDeckService;
      RedrawService = redrawService;
      QuestObserver = questObserver;
      TowerPlaceholderService = towerPlaceholderService;
      TickObserver = tickObserver;
      BuffFactory = buffFactory;
      BuffService = buffService;
      RevealObserver = revealObserver;
      NeuroObserver = neuroObserver;
      CastleNameService = castleNameService;
      BorealNameService = borealNameService;
      WarriorService = warriorService;
      PathService = pathService;
      UnitFactory = unitFactory;
      TrainingCampObserver = trainingCampObserver;
      MotivationObserver = motivationObserver;
      FightClubService = fightClubService;
      MissionService = missionService;
      DeathObserver = deathObserver;
      OrxService = orxService;
      SilverAbacusService = silverAbacusService;
      DamageService = damageService;
      CircleService = circleService;
      PluginFactory = pluginFactory;
      RelicSlotObserver = relicSlotObserver;
      ContractService = contractService;
      NomadLandService = nomadLandService;
    }
  }
}
