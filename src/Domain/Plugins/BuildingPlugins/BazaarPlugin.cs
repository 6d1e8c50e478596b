/*
 * Links a bazaar to the nearest other trading post by straight-line distance and summons a caravan
 * unit that travels between the two. Each unload at the bazaar updates a silver generator by an
 * amount that scales with that distance. If no other trading post exists yet, the plugin waits for
 * the first one added and links to it. After every defeated wave the caravan is restored. A living
 * caravan is restored in place. A dead one is moved to a free summon cell; when no cell is free,
 * the restore is deferred until an obstacle cell is removed.
 */
using System;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Units.Caravan;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class BazaarPlugin : BaseTradingPostPlugin, IBazaarPlugin
    {
        /// <summary>
        /// Settings key whose value is the unit code used to look up the caravan in the warrior
        /// data.
        /// </summary>
        public const string CaravanUnitCode = "CaravanUnitCode";
        
        private readonly IMissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly UnitFactory _unitFactory;
        private readonly SummonCellsBlock _summonCellBlock;
        private readonly string _caravanUnitCode;

        /// <summary>
        /// Set when a trading post is linked and read on every silver calculation, so it is zero
        /// until a link exists.
        /// </summary>
        private float _distanceToConnectedTradingPost;
        private ITradingPost _connectedTradingPost;
        private CaravanUnit _caravan;
        /// <summary>
        /// True while a dead caravan still needs a free summon cell; the obstacle-removed handler
        /// retries only while this is set.
        /// </summary>
        private bool _caravanWaitingToBeRestored;

        public int SilverOnUnloadAmount => GetSilverOnUnloadAmount();

        public BazaarPlugin(PluginModel pluginModel,
                            IBuilding building,
                            IObstacleObserver obstacleObserver,
                            IMissionDataManager missionDataManager,
                            IGameDataManager gameDataManager,
                            MissionMessenger missionMessenger,
                            GoldService goldService,
                            UnitFactory unitFactory)
            : base(PluginType.TradingPost, building, obstacleObserver, missionMessenger)
        {
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _unitFactory = unitFactory;
            _caravanUnitCode = pluginModel.Settings[CaravanUnitCode];
            _summonCellBlock = new SummonCellsBlock(building.Obstacle, obstacleObserver, missionMessenger);

            // find nearest trading post
            var distance = 0f;
            ITradingPost nearestTradingPost = null;
            // The null check accepts the first candidate even though distance starts at zero.
            // After that, only a strictly smaller distance replaces it, so on a tie the earlier
            // post in the list is kept. The bazaar's own entry is skipped by Id.
            foreach (var otherTradingPost in missionDataManager.TradingPosts)
            {
                if (otherTradingPost.Id == building.Id)
                {
                    continue;
                }

                var tempDistance = Point.Distance(building.Location, otherTradingPost.Location);
                if (nearestTradingPost == null || tempDistance < distance)
                {
                    distance = tempDistance;
                    nearestTradingPost = otherTradingPost;
                }
            }

            if (nearestTradingPost == null)
            {
                // With no candidate, the bazaar links to the first trading post announced later,
                // whatever its distance.
                missionMessenger.OnTradingPostAdded += OnTradingPostAdded;
            }
            else
            {
                ConnectTradingPost(nearestTradingPost, distance);
                // When no summon cell is free, no caravan is created, and OnWaveDefeated returns
                // early while _caravan is null.
                TrySummonCaravan();   
            }
            missionMessenger.OnWaveDefeated += OnWaveDefeated;
        }

        private void OnCaravanUnloadToBazaar()
        {
            // The silver amount is recomputed on each unload, so attribute changes on the building
            // take effect on the next unload.
            _goldService.UpdateSilverGenerator(Building.Id, GetSilverOnUnloadAmount(), Building.Location);   
        }

        private int GetSilverOnUnloadAmount()
        {
            var silverPerPoint = Building.GetAttributeValue<int>(AttributeEnum.SilverPerPoint);
            // The int attribute is multiplied as a float and rounded up. For example,
            // SilverPerPoint 3 at distance 4.2 gives 12.6, which becomes 13.
            return (int)Math.Ceiling((silverPerPoint * _distanceToConnectedTradingPost));
        }
        
        private void OnTradingPostAdded(object sender, TradingPostAddedEventArgs eventArgs)
        {
            var distance = Point.Distance(Building.Location, eventArgs.TradingPost.Location);
            ConnectTradingPost(eventArgs.TradingPost, distance);
            TrySummonCaravan();
            // Unsubscribes after the first event, so only one link is ever made through this path.
            _missionMessenger.OnTradingPostAdded -= OnTradingPostAdded;
        }

        private void ConnectTradingPost(ITradingPost tradingPost, float distance)
        {
            _connectedTradingPost = tradingPost;
            _distanceToConnectedTradingPost = distance;
        }

        private void TrySummonCaravan()
        {
            // The summon cell is chosen from this bazaar's summon zone using the linked post's
            // center cell.
            if (_summonCellBlock.TryGetSummonZoneCell(_connectedTradingPost.CenterCell, out var summonCell))
            {
                SummonCaravan(summonCell);
            }
        }

        private void SummonCaravan(Cell summonLocation)
        {
            var caravanModel = _gameDataManager.Warriors.GetItem(_caravanUnitCode);
            // First throws if the caravan data has no Tags attribute.
            var caravanTags = caravanModel.Attributes.First(x => x.AttributeCode == AttributeEnum.Tags).BasicList;
            var squad = new CampUnitSquad(caravanTags);
            // The factory result is cast to CaravanUnit, which throws if the configured unit code
            // produces another unit type.
            _caravan = (CaravanUnit) _unitFactory
                .CreateTradingUnit(Building, _connectedTradingPost, caravanModel, summonLocation.ToV2(), squad);
            _caravan.OnUnloadToBazaar += OnCaravanUnloadToBazaar;
            // Adds the caravan to the mission's caravan list.
            _missionDataManager.CaravanUnits.Add(_caravan);
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs e)
        {
            if (_caravan == null)
            {
                return;
            }

            // A living caravan is restored where it stands. A dead one needs a free summon cell,
            // and the flag keeps a second wave from retrying while a restore is already pending.
            if (_caravan.AliveState == AliveState.Alive)
            {
                _caravan.Restore();
            }
            else if (!_caravanWaitingToBeRestored && !TryRestoreCaravanOnSummonPosition())
            {
                _caravanWaitingToBeRestored = true;
            }
        }
        
        public override void Consume(ObstacleCellRemovedEventArgs eventArgs)
        {
            // The base handler runs first so the freed cell is counted before the restore retry.
            base.Consume(eventArgs);
            if (_caravanWaitingToBeRestored)
            {
                TryRestoreCaravanOnSummonPosition();
            }
        }

        private bool TryRestoreCaravanOnSummonPosition()
        {
            if (_summonCellBlock.TryGetSummonZoneCell(_connectedTradingPost.CenterCell, out var summonCell))
            {
                // The caravan is moved before Restore so it comes back at the summon cell instead
                // of where it died.
                _caravan.UpdatePosition(summonCell.ToV3());
                _caravan.Restore();
                _caravanWaitingToBeRestored = false;
                return true;
            }
            return false;
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnWaveDefeated -= OnWaveDefeated;
            // Removing a handler that was never attached has no effect, so this is done
            // unconditionally.
            _missionMessenger.OnTradingPostAdded -= OnTradingPostAdded;
            if (_caravan != null)
            {
                _caravan.OnUnloadToBazaar -= OnCaravanUnloadToBazaar;
            }
        }
    }
}
