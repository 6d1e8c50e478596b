/*
 * Creates the mission's building objects and hands each one the services and observers it needs,
 * so callers supply only the building-specific data. The constructor captures the shared
 * dependencies once. Each Create method builds one kind of building from a location or corner, a
 * model, and a wonder where one applies. Building and BuildingCastle also receive the building
 * data looked up by the model's BuildingCode, and only the castle receives the neuro observer. The
 * factory only constructs; BuildingService registers plain buildings and castles in the mission
 * data.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Relics;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Services
{
    public class BuildingFactory
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionStatisticService _missionStatisticService;
        private readonly IPerkService _perkService;
        private readonly IDamageForwardService _damageForwardService;
        private readonly ChainHitService _chainHitService;
        private readonly MissionMessenger _missionMessenger;
        private readonly IObstacleObserver _obstacleObserver;
        private readonly IAntiDecorationObserver _antiDecorationObserver;
        private readonly ITargetObserver _targetObserver;
        private readonly IMissionDataManager _missionDataManager;
        private readonly AreaEffectObserver _areaEffectObserver;
        private readonly ItemService _itemService;
        private readonly IBuffService _buffService;
        private readonly IBuffFactory _buffFactory;
        private readonly RevealObserver _revealObserver;
        private readonly ITickObserver _tickObserver;
        private readonly IDeathObserver _deathObserver;
        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly ReserveLocationService _reserveLocationService;
        private readonly FogService _fogService;
        private readonly INeuroObserver _neuroObserver;

        /// <summary>
        /// Every dependency is stored as given, with no null checks here.
        /// </summary>
        public BuildingFactory(IGameDataManager gameDataManager, MissionStatisticService missionStatisticService,
            IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            MissionMessenger missionMessenger, IObstacleObserver obstacleObserver,
            IAntiDecorationObserver antiDecorationObserver, ITargetObserver targetObserver,
            IMissionDataManager missionDataManager, AreaEffectObserver areaEffectObserver, ItemService itemService, IBuffService buffService, IBuffFactory buffFactory, RevealObserver revealObserver, ITickObserver tickObserver, IDeathObserver deathObserver, WonderTargetObserver wonderTargetObserver, ReserveLocationService reserveLocationService, FogService fogService, INeuroObserver neuroObserver)
        {
            _gameDataManager = gameDataManager;
            _missionStatisticService = missionStatisticService;
            _perkService = perkService;
            _damageForwardService = damageForwardService;
            _chainHitService = chainHitService;
            _missionMessenger = missionMessenger;
            _obstacleObserver = obstacleObserver;
            _antiDecorationObserver = antiDecorationObserver;
            _targetObserver = targetObserver;
            _missionDataManager = missionDataManager;
            _areaEffectObserver = areaEffectObserver;
            _itemService = itemService;
            _buffService = buffService;
            _buffFactory = buffFactory;
            _revealObserver = revealObserver;
            _tickObserver = tickObserver;
            _deathObserver = deathObserver;
            _wonderTargetObserver = wonderTargetObserver;
            _reserveLocationService = reserveLocationService;
            _fogService = fogService;
            _neuroObserver = neuroObserver;
        }
        
        /// <summary>
        /// The building data is fetched from game data by the tile model's BuildingCode each time a
        /// building is created.
        /// </summary>
        public Building CreateBuilding(Point location, TileBuilding buildingModel, bool isHidden, bool isNeutral, Element? element)
        {
            return new Building(location, buildingModel, isHidden, isNeutral, element, _gameDataManager, _targetObserver, 
                _obstacleObserver, _missionStatisticService,  _missionDataManager, _areaEffectObserver, _missionMessenger, _perkService, _damageForwardService, _chainHitService, _itemService, _buffService, _buffFactory, _antiDecorationObserver, _gameDataManager.Buildings.GetItem(buildingModel.BuildingCode), _revealObserver, _tickObserver, _deathObserver);
        }
        /// <summary>
        /// Takes the same arguments as CreateBuilding plus the neuro observer, which no other
        /// building kind gets.
        /// </summary>
        public BuildingCastle CreateBuildingCastle(Point location, TileBuilding buildingModel, bool isHidden, bool isNeutral, Element? element)
        {
            return new BuildingCastle(location, buildingModel, isHidden, isNeutral, element, _gameDataManager, _targetObserver, 
                _obstacleObserver, _missionStatisticService,  _missionDataManager, _areaEffectObserver, _missionMessenger, _perkService, _damageForwardService, _chainHitService, _itemService, 
                _buffService, _buffFactory, _antiDecorationObserver, _gameDataManager.Buildings.GetItem(buildingModel.BuildingCode), _revealObserver, _tickObserver, _deathObserver, _neuroObserver);
        }

        /// <summary>
        /// Relic buildings also get the reserve-location service, the wonder target observer and
        /// the fog service, along with the shared combat and buff services.
        /// </summary>
        public RelicBuilding CreateRelicBuilding(RelicWonder relicWonder, IBuildingModel<string> relicBuildingModel, Point location)
        {
            return new RelicBuilding(relicWonder, relicBuildingModel, location, _gameDataManager, _missionStatisticService, _damageForwardService, _chainHitService, _missionMessenger, _obstacleObserver, _antiDecorationObserver, _reserveLocationService, _wonderTargetObserver, _deathObserver, _targetObserver, _missionDataManager, _areaEffectObserver, _perkService, _itemService, _buffService, _buffFactory, _revealObserver, _tickObserver, _fogService);
        }

        /// <summary>
        /// Treasure buildings take a smaller set, with no target, area-effect, perk, item, buff,
        /// reveal or tick dependencies.
        /// </summary>
        public TreasureBuilding CreateTreasureBuilding(TreasureWonder treasureWonder, IBuildingModel treasureBuildingModel, Point location)
        {
            return new TreasureBuilding(treasureWonder, treasureBuildingModel, location, _gameDataManager, _missionStatisticService, _damageForwardService, _chainHitService, _missionMessenger, _obstacleObserver, _antiDecorationObserver, _reserveLocationService, _wonderTargetObserver, _deathObserver, _fogService);
        }

        /// <summary>
        /// Lair buildings are placed by corner rather than by point, and are built with two fixed
        /// false flags and PerkTarget.Building instead of caller-supplied values.
        /// </summary>
        public MonstersLairBuilding CreateMonsterLairBuilding(IBuildingModel<string> monstersLairBuildingModel, Corner corner, MonstersLairWonder monstersLairWonder)
        {
            return new MonstersLairBuilding(monstersLairBuildingModel, corner, false, false, PerkTarget.Building, monstersLairWonder, _gameDataManager, _missionStatisticService, _perkService, _damageForwardService, _chainHitService, _missionMessenger, _obstacleObserver, _antiDecorationObserver, _targetObserver, _reserveLocationService, _fogService, _deathObserver);
        }
    }
}
