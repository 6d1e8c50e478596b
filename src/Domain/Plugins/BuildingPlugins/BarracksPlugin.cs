/*
 * A building plugin that queues squads of units for summoning whenever a barracks trigger zone
 * covers the building. Each trigger appends a squad sized by the event's summon count plus the
 * building's AdditionalSummonCount attribute. Callers serve only the head squad, count it down per
 * summoned unit, and use TimeToNextSpawnLeft to pace the spawning. The summon-cell block decides
 * whether the plugin is active and forwards its activation changes to the building. Removing a
 * camp drops the squads tied to it.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class BarracksPlugin : BaseEntity, IActivePlugin
    {
        /// <summary>
        /// A pending group of units. Camp starts null and is assigned through its public setter.
        /// </summary>
        public class SpawningSquad
        {
            public int UnitToSpawnLeft { get; set; }

            public IWarriorCamp Camp { get; set; }

            public SpawningSquad(int unitToSpawnLeft)
            {
                UnitToSpawnLeft = unitToSpawnLeft;
            }
        }

        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;

        private readonly float _timeToNextSpawn;

        private readonly IBuilding _building;
        private readonly SummonCellsBlock _summonCellBlock;
        private readonly List<SpawningSquad> _spawningSquads = new List<SpawningSquad>();

        public ICampData CampData { get; }

        /// <summary>
        /// The list works first-in, first-out: the head squad is served until it runs out.
        /// </summary>
        public SpawningSquad ActiveSpawningSquad => _spawningSquads.Count > 0 ? _spawningSquads[0] : null;

        /// <summary>
        /// Public and mutable: ResetTimeToNextSpawn fills it with the settings interval, and
        /// SpeedUpSpawn sets it to 0.
        /// </summary>
        public float TimeToNextSpawnLeft;
        public bool IsActive => _summonCellBlock.IsActive;

        public BarracksPlugin(PluginModel pluginModel, IBuilding building, MissionMessenger missionMessenger, IObstacleObserver obstacleObserver,
            IMissionDataManager missionDataManager, IGameDataManager gameDataManager)
        {
            _building = building;
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;

            string campCode = pluginModel.Settings["CampCode"];
            CampData = gameDataManager.Camps.GetItem(campCode);

            _timeToNextSpawn = gameDataManager.Settings.BarracksUnitSpawnTimeSec;

            _summonCellBlock = new SummonCellsBlock(building.Obstacle, obstacleObserver, missionMessenger);
            _summonCellBlock.OnActivated += OnSummonBlockActivated;
            _summonCellBlock.OnDeactivated += OnSummonBlockDeactivated;

            missionMessenger.OnTriggerBarracks += OnTriggerBarracks;
            missionMessenger.OnCampRemoved += OnCampRemoved;
        }

        /// <summary>
        /// Decrements the given squad and, once fewer than 1 unit is left, removes index 0 rather
        /// than the argument. Callers must therefore pass the head squad.
        /// </summary>
        public void TryRemoveSpawningSquadOnUnitSummoned(SpawningSquad spawningSquad)
        {
            spawningSquad.UnitToSpawnLeft--;
            if (spawningSquad.UnitToSpawnLeft < 1)
            {
                _spawningSquads.RemoveAt(0);
            }
        }

        private void OnTriggerBarracks(object sender, TriggerBarracksEventArgs eventArgs)
        {
            if (!eventArgs.Zone.Contains(_building.Location))
            {
                return;
            }

            int additionalSummonCount = _building.GetAttributeValue<int>(AttributeEnum.AdditionalSummonCount);
            // Example: a summon count of 3 plus an attribute of 2 gives a squad of 5.
            int summonCount = eventArgs.SummonCount + additionalSummonCount;
            SpawningSquad squad = new SpawningSquad(summonCount);
            _spawningSquads.Add(squad);

            // When the new squad is the only one, the wait is zeroed. Squads queued behind a
            // running one keep the normal interval.
            if (_spawningSquads.Count == 1)
            {
                SpeedUpSpawn();
            }
        }

        /// <summary>
        /// Picks a random spawn location in the building's influence zone after removing the
        /// excluded points. When none are left, it sets location to Point.Center and returns false.
        /// </summary>
        public bool TryGetCampLocation(out Point location, HashSet<Point> locationsToExclude = null)
        {
            HashSet<Point> spawnLocations = _missionDataManager.InfluenceZones.GetZoneSpawnLocations(_building.Location);
            if (locationsToExclude != null)
            {
                foreach (Point point in locationsToExclude)
                {
                    spawnLocations.Remove(point);
                }
            }

            if (spawnLocations.Count > 0)
            {
                location = spawnLocations.ToArray()[RandomHelper.TrueRnd.Next(spawnLocations.Count)];
            }
            else
            {
                location = Point.Center;
            }

            return spawnLocations.Count > 0;
        }

        private void OnSummonBlockDeactivated()
        {
            _building.PluginDeactivated();
        }

        private void OnSummonBlockActivated()
        {
            _building.PluginActivated();
        }

        private void OnCampRemoved(object sender, CampRemovedEventArgs eventArgs)
        {
            // Squads with no camp assigned are never removed here.
            _spawningSquads.RemoveAll(x => x.Camp != null && x.Camp.Id == eventArgs.Camp.Id);
        }

        public bool TryGetSummonZoneCell(Cell destinationCell, out Cell summonCell)
        {
            return _summonCellBlock.TryGetSummonZoneCell(destinationCell, out summonCell);
        }

        public void ResetTimeToNextSpawn()
        {
            TimeToNextSpawnLeft = _timeToNextSpawn;
        }

        private void SpeedUpSpawn()
        {
            TimeToNextSpawnLeft = 0;
        }

        protected override void Disposed()
        {
            base.Disposed();

            _missionMessenger.OnTriggerBarracks -= OnTriggerBarracks;
            _summonCellBlock.OnActivated -= OnSummonBlockActivated;
            _summonCellBlock.OnDeactivated -= OnSummonBlockDeactivated;
            _missionMessenger.OnCampRemoved -= OnCampRemoved;
        }
    }
}
