/*
 * Builds the units of a mission: Orx units, bosses, camp warriors, trading caravans and monsters.
 * The constructor takes the shared mission services once. Each Create method switches on the
 * model's UnitType, picks a concrete unit class and passes it the per-unit arguments from the
 * caller plus the subset of services that class's constructor takes. Every creator except
 * CreateOrxTrojan announces the new unit through MissionMessenger.UnitSpawned before returning it.
 * An unsupported type throws ArgumentOutOfRangeException before any unit is built or announced.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Spells;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.AgroTotem;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.Domain.Units.GigaOrx;
using Orx.Core.Domain.Units.Monster;
using Orx.Core.Domain.Units.Caravan;
using Orx.Core.Domain.Wonders;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using System;
using Orx.Core.Common;
using UnityEngine;
using Orx.Core.Domain.Units.BossWizdomiac;
using Orx.Core.Domain.Units.BossBrutalkh;
using Orx.Core.Domain.Units.BossTrixturgh;
using Orx.Core.Domain.Units.BossFinal;

namespace Orx.Core.Domain.Factories
{
    public class UnitFactory
    {
        /// <summary>
        /// Apart from UnitSpawned calls on _missionMessenger, the factory never uses these services
        /// itself; it only forwards them to unit constructors, so every unit created shares the
        /// same instances.
        /// </summary>
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly ITargetObserver _targetObserver;
        private readonly PathService _pathService;
        private readonly MissionStatisticService _missionStatisticService;
        private readonly ItemService _itemService;
        private readonly IPerkService _perkService;
        private readonly IDamageForwardService _damageForwardService;
        private readonly ChainHitService _chainHitService;
        private readonly FogService _fogService;
        private readonly RangeService _rangeService;
        private readonly DamageService _damageService;
        /// <summary>
        /// Passed only to BossTrixturghUnit and BossFinalUnit.
        /// </summary>
        private readonly MissionDataManager _missionDataManager;
        /// <summary>
        /// Passed only to the boss units.
        /// </summary>
        private readonly ReserveLocationService _reserveLocationService;
        /// <summary>
        /// Passed only to BossBrutalkhUnit and BossTrixturghUnit.
        /// </summary>
        private readonly ObstacleObserver _obstacleObserver;
        /// <summary>
        /// Passed only to BossTrixturghUnit.
        /// </summary>
        private readonly IPlayerDeckService _playerDeckService;
        /// <summary>
        /// Passed to Warrior, IllusionaryWarrior, BossFinalUnit and MonsterUnit.
        /// </summary>
        private readonly DayNightService _dayNightService;
        private readonly IBuffFactory _buffFactory;
        private readonly IBuffService _buffService;
        private readonly RevealObserver _revealObserver;
        /// <summary>
        /// Passed only to the five Boreal camp units.
        /// </summary>
        private readonly IBorealShopService _borealShopService;
        /// <summary>
        /// Passed only to MonsterUnit.
        /// </summary>
        private readonly WonderTargetObserver _wonderTargetObserver;
        private readonly TargetScanBlockFactory _targetScanBlockFactory;
        private readonly ITickObserver _tickObserver;
        private readonly IDeathObserver _deathObserver;
        /// <summary>
        /// Passed only to the medevac Orx unit and BorealDruidUnit.
        /// </summary>
        private readonly IHealService _healService;
        /// <summary>
        /// Passed to the Boreal warrior, archer, rogue and mage units but not to the druid.
        /// </summary>
        private readonly IBorealCombatObserver _borealCombatObserver;
        /// <summary>
        /// Passed to all five Boreal camp units.
        /// </summary>
        private readonly IRelicSlotObserver _relicSlotObserver;
        private readonly BorealNameService _borealNameService;
        
        /// <summary>
        /// Only stores the references; no argument is validated here.
        /// </summary>
        public UnitFactory(MissionMessenger missionMessenger, IGameDataManager gameDataManager,
            ITargetObserver targetObserver, PathService pathService, MissionStatisticService missionStatisticService,
            ItemService itemService, IPerkService perkService, IDamageForwardService damageForwardService, ChainHitService chainHitService,
            FogService fogService, RangeService rangeService, DamageService damageService, 
            MissionDataManager missionDataManager, ReserveLocationService reserveLocationService, ObstacleObserver obstacleObserver,
            IPlayerDeckService playerDeckService, DayNightService dayNightService, IBuffFactory buffFactory,
            IBuffService buffService, RevealObserver revealObserver, IBorealShopService borealShopService, WonderTargetObserver wonderTargetObserver,
            TargetScanBlockFactory targetScanBlockFactory, ITickObserver tickObserver, IDeathObserver deathObserver, IHealService healService,
            IBorealCombatObserver borealCombatObserver, IRelicSlotObserver relicSlotObserver, BorealNameService borealNameService)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _targetObserver = targetObserver;
            _pathService = pathService;
            _missionStatisticService = missionStatisticService;
            _itemService = itemService;
            _perkService = perkService;
            _damageForwardService = damageForwardService;
            _chainHitService = chainHitService;
            _fogService = fogService;
            _rangeService = rangeService;
            _damageService = damageService;
            _missionDataManager = missionDataManager;
            _reserveLocationService = reserveLocationService;
            _obstacleObserver = obstacleObserver;
            _playerDeckService = playerDeckService;
            _dayNightService = dayNightService;
            _buffFactory = buffFactory;
            _buffService = buffService;
            _revealObserver = revealObserver;
            _borealShopService = borealShopService;
            _wonderTargetObserver = wonderTargetObserver;
            _targetScanBlockFactory = targetScanBlockFactory;
            _tickObserver = tickObserver;
            _deathObserver = deathObserver;
            _healService = healService;
            _borealCombatObserver = borealCombatObserver;
            _relicSlotObserver = relicSlotObserver;
            _borealNameService = borealNameService;
        }

        /// <summary>
        /// Always builds a TrojanOrxUnit, whatever unitModel.UnitType says. Unlike CreateOrx it
        /// also passes orxService and the summon model and count into the unit, and it does not
        /// call UnitSpawned.
        /// </summary>
        public IOrxUnit CreateOrxTrojan(OrxService orxService, OrxModel unitModel, Vector2 position, IUnitSquad squad,
            OrxModel summonUnitModel, int summonUnitCount)
        {
            // When the unit code has no corruption perk entry, TryGetValue leaves unitPerkModels
            // at its default value, which is passed on as is.
            orxService.OrxCorruptionPerks.TryGetValue(unitModel.Code, out var unitPerkModels);

            IOrxUnit unit = new Units.TrojanOrxBehaviour.TrojanOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager, 
                _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService,
                 _chainHitService, _buffFactory, _buffService, _revealObserver, _damageService, orxService, _targetScanBlockFactory, _tickObserver, _deathObserver, summonUnitModel, summonUnitCount);

            return unit;
        }

        public IOrxUnit CreateOrx(OrxService orxService, OrxModel unitModel, Vector2 position, IUnitSquad squad)
        {
            // Same perk lookup as in CreateOrxTrojan: a missing entry passes the default value
            // through.
            orxService.OrxCorruptionPerks.TryGetValue(unitModel.Code, out var unitPerkModels);

            IOrxUnit unit;
            // The constructors take their services in differing orders. For example,
            // BerserkOrxUnit takes _rangeService before _gameDataManager, and GigaOrxUnit takes
            // _damageService right after _damageForwardService. A new case must follow its class's
            // exact parameter order.
            switch (unitModel.UnitType)
            {
                case UnitType.DefaultOrx:
                    unit = new DefaultOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager,
                        _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.TotemAgro:
                    // The totem receives no fog, range, path, reveal, damage or target scan
                    // services, unlike the other Orx types.
                    unit = new AgroTotemUnit(unitModel, position, squad, unitPerkModels, _missionMessenger, _gameDataManager,
                        _targetObserver, _missionStatisticService, _itemService, _perkService, _damageForwardService, _chainHitService, _buffFactory, _buffService, _tickObserver, _deathObserver);
                    break;
                case UnitType.GigaOrx:
                    unit = new GigaOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager,
                        _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService, _damageService, _chainHitService,
                        _buffFactory, _buffService, _revealObserver, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.DemolisherOrx:
                    unit = new DemolisherOrxBehaviour.DemolisherOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager,
                        _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService, _chainHitService,
                         _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory,
                        _tickObserver, _deathObserver);
                    break;
                case UnitType.ArcherOrx:
                    unit = new ArcherOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager,
                        _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService, _chainHitService,
                         _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.BerserkOrx:
                    unit = new BerserkOrxUnit(unitModel, position, squad, unitPerkModels, _fogService, _missionMessenger, _rangeService, _gameDataManager,
                        _targetObserver, _missionStatisticService, _itemService, _perkService, _damageForwardService, _pathService, _chainHitService,
                         _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.MedevacOrx:
                    // The medevac gets a new OrxUnitSquad that copies only the caller's squad
                    // Tags; the caller's squad object itself is not passed on.
                    var orxSquad = new OrxUnitSquad(squad.Tags);
                    unit = new Units.MedevacOrxBehaviour.MedevacOrxUnit(unitModel, position, orxSquad, unitPerkModels, _fogService, _missionMessenger, _gameDataManager,
                        _targetObserver, _rangeService, _missionStatisticService, _pathService, _itemService, _perkService, _damageForwardService, _chainHitService,
                         _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver, _healService);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("UnitType", $"Unit type {unitModel.UnitType} is not supported by CreateOrx method of the UnitFactory.");
            }

            // Reached only after a case has built the unit, so failed or unsupported types are
            // never announced.
            _missionMessenger.UnitSpawned(unit);
            return unit;
        }

        /// <summary>
        /// Bosses get no corruption perk lookup. Each receives bossService and orxService, but
        /// orxPortalService reaches only BossFinalUnit.
        /// </summary>
        public IOrxBossUnit CreateBoss(OrxService orxService, BossService bossService, OrxPortalService orxPortalService, OrxModel unitModel, Vector2 position, IUnitSquad squad)
        {
            IOrxBossUnit unit;
            switch (unitModel.UnitType)
            {
                case UnitType.BossWizdomiac:
                    // This constructor takes _buffService before _buffFactory, the reverse of the
                    // other bosses.
                    unit = new BossWizdomiacUnit(unitModel, position, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService, bossService,
                        orxService, _reserveLocationService, _fogService, _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffService, _buffFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.BossBrutalkh:
                    unit = new BossBrutalkhUnit(unitModel, position, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService, bossService,
                        orxService, _reserveLocationService, _fogService, _obstacleObserver, _itemService, _perkService, _damageForwardService, _chainHitService,
                         _buffFactory, _buffService, _tickObserver, _deathObserver);
                    break;
                case UnitType.BossTrixturgh:
                    unit = new BossTrixturghUnit(unitModel, position, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService, bossService, orxService, _reserveLocationService,
                        _fogService, _itemService, _playerDeckService, _obstacleObserver, _missionDataManager, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _tickObserver, _deathObserver );
                    break;
                case UnitType.BossFinal:
                    unit = new BossFinalUnit(unitModel, position, squad, _missionMessenger, _gameDataManager, _targetObserver,
                        _missionStatisticService, _itemService, _perkService, _damageForwardService, _chainHitService,
                        _reserveLocationService, bossService, orxService, orxPortalService, _fogService, _buffFactory, _missionDataManager, _dayNightService,
                        _buffService, _revealObserver, _tickObserver, _deathObserver);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("UnitType", $"Unit type {unitModel.UnitType} is not supported by CreateOrx method of the UnitFactory.");
            }
            // As in CreateOrx, the boss is announced only after it is built.
            _missionMessenger.UnitSpawned(unit);
            return unit;
        }

        /// <summary>
        /// Returns units bound to a camp. commanderSkinName is forwarded only to the plain Warrior,
        /// and every other type ignores it.
        /// </summary>
        public ICampUnit CreateWarrior(IUnitData unitData, Cell position, Cell orderedPosition, ICamp camp, CampUnitSquad squad, string commanderSkinName = null)
        {
            ICampUnit unit;
            switch (unitData.UnitType)
            {
                case UnitType.Warrior:
                    unit = new Warrior(unitData, position, orderedPosition, camp, squad, commanderSkinName, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _pathService, _dayNightService, _chainHitService,
                        _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.IllusionaryWarrior:
                    unit = new IllusionaryWarrior(unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _pathService, _dayNightService, _chainHitService,
                        _buffFactory, _buffService, _revealObserver, _damageService, _targetScanBlockFactory, _tickObserver, _deathObserver);
                    break;
                case UnitType.BorealWarrior:
                    // The Boreal cases cast unitData to IBorealUnitData, so data whose UnitType is
                    // Boreal but which lacks that interface throws InvalidCastException here,
                    // before anything is announced.
                    unit = new BorealWarriorUnit((IBorealUnitData)unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _pathService, _revealObserver, _borealShopService, _damageService, _targetScanBlockFactory, _tickObserver, 
                        _deathObserver, _borealCombatObserver, _relicSlotObserver, _borealNameService);
                    break;
                case UnitType.BorealArcher:
                    unit = new BorealArcherUnit((IBorealUnitData)unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, 
                        _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _pathService, _revealObserver, _borealShopService, _damageService, _targetScanBlockFactory, _tickObserver,
                        _deathObserver, _borealCombatObserver, _relicSlotObserver, _borealNameService);
                    break;
                case UnitType.BorealDruid:
                    // The druid takes _healService in the slot where the other Boreal units take
                    // _borealCombatObserver.
                    unit = new BorealDruidUnit((IBorealUnitData)unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _pathService, _revealObserver, _borealShopService, _damageService, _targetScanBlockFactory, _tickObserver, 
                        _deathObserver, _healService, _relicSlotObserver, _borealNameService);
                    break;
                case UnitType.BorealRogue:
                    unit = new BorealRogueUnit((IBorealUnitData)unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _pathService, _revealObserver, _borealShopService, _damageService, _targetScanBlockFactory, _tickObserver, 
                        _deathObserver, _borealCombatObserver, _relicSlotObserver, _borealNameService);
                    break;
                case UnitType.BorealMage:
                    unit = new BorealMageUnit((IBorealUnitData)unitData, position, orderedPosition, camp, squad, _missionMessenger, _gameDataManager, _targetObserver, _missionStatisticService,
                        _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _pathService, _revealObserver, _borealShopService, _damageService, _targetScanBlockFactory, _tickObserver, 
                        _deathObserver, _borealCombatObserver, _relicSlotObserver, _borealNameService);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("UnitType", $"Unit type {unitData.UnitType} is not supported by CreateWarrior method of the UnitFactory.");
            }
            // Every successfully built camp unit is announced before it is returned.
            _missionMessenger.UnitSpawned(unit);
            return unit;
        }

        /// <summary>
        /// Only Caravan is supported. The caravan gets both trading posts and an ordered position
        /// but no separate spawn position.
        /// </summary>
        public IUnit CreateTradingUnit(ITradingPost bazaar, ITradingPost tradingPost, IUnitData unitData, Vector2 orderedPosition, IUnitSquad squad)
        {
            IUnit unit;
            switch (unitData.UnitType)
            {
                case UnitType.Caravan:
                    unit = new CaravanUnit(bazaar, tradingPost, unitData, orderedPosition, squad, _missionMessenger, _gameDataManager, _targetObserver,
                        _pathService, _missionStatisticService, _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _buffService, _tickObserver, _deathObserver);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("UnitType", $"Unit type {unitData.UnitType} is not supported by CreateUnit method of the UnitFactory.");
            }
            _missionMessenger.UnitSpawned(unit);
            return unit;
        }

        /// <summary>
        /// Returns the concrete MonsterUnit type rather than an interface; camp and wonder are
        /// forwarded to the unit.
        /// </summary>
        public MonsterUnit CreateMonsterUnit(IUnitData unitData, Cell position, Cell orderedPosition, CampUnitSquad squad, ICamp camp, IAttackWonder wonder)
        {
            MonsterUnit unit;
            switch (unitData.UnitType)
            {
                case UnitType.Monster:
                    // The fifth constructor argument is the constant false, so every monster built
                    // by this factory gets that value. The monster also receives
                    // _wonderTargetObserver, which no other unit type gets.
                    unit = new MonsterUnit(unitData, position, orderedPosition, squad, false, camp, wonder, _missionMessenger, _gameDataManager, _targetObserver,
                        _missionStatisticService, _itemService, _perkService, _damageForwardService, _chainHitService,
                        _buffFactory, _pathService, _dayNightService, _buffService, _damageService, _fogService, _wonderTargetObserver, _targetScanBlockFactory,
                        _tickObserver, _deathObserver);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("UnitType", $"Unit type {unitData.UnitType} is not supported by CreateMonsterUnit method of the UnitFactory.");
            }
            // Monsters are announced the same way as the other unit kinds.
            _missionMessenger.UnitSpawned(unit);
            return unit;
        }
    }
}
