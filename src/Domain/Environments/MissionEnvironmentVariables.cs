/*
 * Bundles one mission's data manager, messenger, observers and services into a single object, so
 * code can be handed all of them together. The constructor copies each argument into the get-only
 * property of the same name, unchanged and without null checks. After construction the set of
 * references cannot be swapped, though the objects they point to can still change their own state.
 * Some members are typed as interfaces, such as IPlayerDeckService, IWorldService and
 * IPerkService. Others are concrete classes, such as RedrawService, PathService and GoldService.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Environments
{
    /// <summary>
    /// Groups references only; it creates no service, wires none to another, and adds no behaviour
    /// of its own.
    /// </summary>
    public class MissionEnvironmentVariables
    {
        /// <summary>
        /// The per-mission state store, passed in as the IMissionDataManager interface rather than
        /// the concrete MissionDataManager.
        /// </summary>
        public IMissionDataManager MissionDataManager { get; }
        public MissionMessenger MissionMessenger { get; }
        public ElementObserver ElementObserver { get; }
        public IAntiDecorationObserver AntiDecorationObserver { get; }
        public StatusObserver StatusObserver { get; }
        public IPlayerDeckService PlayerDeckService { get; }
        public IWorldService WorldService { get; }
        public RedrawService RedrawService { get; }
        public SoilService SoilService { get; }
        public PathService PathService { get; }
        public FogService FogService { get; }
        public BossService BossService { get; }
        public WarriorService WarriorService { get; }
        public OrxService OrxService { get; }
        public GoldService GoldService { get; }
        public WaveService WaveService { get; }
        public ItemService ItemService { get; }
        public CastleService CastleService { get; }
        public IPerkService PerkService { get; }
        public DayNightService DayNightService { get; }
        public DamageService DamageService { get; }
        public MissionService MissionService { get; }
        public MissionStatisticService MissionStatisticService { get; }
        public INomadLandService NomadLandService { get; }
        public ITargetObserver TargetObserver { get; }
        public MonoService MonoService { get; }
        public BlockedLocationService BlockedLocationService { get; }
        public IVillageService VillageService { get; }
        public OrxDeckService OrxDeckService { get; }
        public ITransactionService TransactionService { get; }
        public IHealService HealService { get; }
        public ICircleService CircleService { get; }
        public IWonderService WonderService { get; }
        public IBorealShopService BorealShopService { get; }

        /// <summary>
        /// A caller can pass its own implementation only for interface-typed parameters.
        /// Concrete-typed ones, such as FogService or WaveService, accept only that class or a
        /// subclass. Each argument must be given in the declared order; every parameter type here
        /// is distinct, so a swapped argument fails to compile rather than being stored in the
        /// wrong property.
        /// </summary>
        public MissionEnvironmentVariables(IMissionDataManager missionDataManager, MissionMessenger missionMessenger,
            ElementObserver elementObserver, IAntiDecorationObserver antiDecorationObserver,
            StatusObserver statusObserver,
            IPlayerDeckService playerDeckService, IWorldService worldService, RedrawService redrawService,
            SoilService soilService, PathService pathService,
            FogService fogService, BossService bossService, WarriorService warriorService, OrxService orxService,
            GoldService goldService, WaveService waveService, ItemService itemService, CastleService castleService,
            IPerkService perkService, DayNightService dayNightService, DamageService damageService,
            MissionService missionService, MissionStatisticService missionStatisticService,
            INomadLandService nomadLandService, ITargetObserver targetObserver, MonoService monoService,
            BlockedLocationService blockedLocationService,
            IVillageService villageService, OrxDeckService orxDeckService, ITransactionService transactionService,
            IHealService healService, ICircleService circleService, IWonderService wonderService, IBorealShopService borealShopService)
        {
            MissionDataManager = missionDataManager;
            MissionMessenger = missionMessenger;
            ElementObserver = elementObserver;
            AntiDecorationObserver = antiDecorationObserver;
            StatusObserver = statusObserver;
            PlayerDeckService = playerDeckService;
            WorldService = worldService;
            RedrawService = redrawService;
            SoilService = soilService;
            PathService = pathService;
            FogService = fogService;
            BossService = bossService;
            WarriorService = warriorService;
            OrxService = orxService;
            GoldService = goldService;
            WaveService = waveService;
            ItemService = itemService;
            CastleService = castleService;
            PerkService = perkService;
            DayNightService = dayNightService;
            DamageService = damageService;
            MissionService = missionService;
            MissionStatisticService = missionStatisticService;
            NomadLandService = nomadLandService;
            TargetObserver = targetObserver;
            MonoService = monoService;
            BlockedLocationService = blockedLocationService;
            VillageService = villageService;
            OrxDeckService = orxDeckService;
            TransactionService = transactionService;
            HealService = healService;
            CircleService = circleService;
            WonderService = wonderService;
            BorealShopService = borealShopService;
        }
    }
}
