/*
 * Tracks which map points are visible and keeps UnfoggedLocations and the messenger's fogged and
 * unfogged notifications in step with light sources. Static sources (vaults, road, castle and
 * nomad land parts, buildings) unfog a circle once, and that area is kept. Dynamic sources (units,
 * towers, warrior camps) are held in a list, and their combined area is rebuilt when one is added
 * or removed, moves, dies, is restored or changes range. Dynamic changes only raise a flag; the
 * rebuild runs later, from the reset-cache tick or the path-recalculation tick. Points in the
 * permanently fogged set are never unfogged, and a fogged static source waits until its own
 * location becomes visible.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class FogService : BaseEntity, IOnMissionOnCastlePartAddedConsumer, IConsumer<ResetCacheTickEventArgs, MissionEvent>, IConsumer<NomadLandPartAddedEventArgs, MissionEvent>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;

        /// <summary>
        /// Set by any dynamic change and cleared at the end of RecalculateDynamicFog, so several
        /// changes within one tick cost a single rebuild.
        /// </summary>
        private bool _dynamicFogRecalculateRequired;

        /// <summary>
        /// Holds the static and dynamic visible points, minus the permanently fogged ones;
        /// PointIsFog and PointIsFullFog read it.
        /// </summary>
        public HashSet<Point> UnfoggedLocations { get; } = new HashSet<Point>();
        /// <summary>
        /// UnFogLocation refuses any point in this set; adding to it later does not fog points that
        /// are already visible.
        /// </summary>
        private HashSet<Point> _permanentlyFoggedLocations = new HashSet<Point>();
        /// <summary>
        /// Only grows. It holds every point a static source has lit, each added once, so each
        /// point's unfog message is sent only once.
        /// </summary>
        private readonly HashSet<Point> _staticUnfoggedLocations = new HashSet<Point>();
        /// <summary>
        /// The dynamic area from the last rebuild, kept apart from the static and permanent sets;
        /// TryAddStaticLightSource takes points out of it when a static source covers them.
        /// </summary>
        private HashSet<Point> _dynamicUnfoggedLocations = new HashSet<Point>();
        private readonly List<IDynamicAntiFog> _dynamicAntiFogSources = new List<IDynamicAntiFog>(20);
        /// <summary>
        /// Fogged static sources waiting for their location to be unfogged, one per location; if
        /// two arrive at the same location, the first one stored is kept.
        /// </summary>
        private Dictionary<Point, IStaticAntiFog> _hiddenStaticAntiFogSources = new Dictionary<Point, IStaticAntiFog>();

        // Temp for unfogged calculation
        private readonly HashSet<Point> _actualUnfoggedLocations = new HashSet<Point>();

        public FogService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
        }

        /// <summary>
        /// Runs the deferred rebuild only if something changed since the last one.
        /// </summary>
        public void OnRecalculatePathTick(float gameSpeed, float deltaTime)
        {
            if (_dynamicFogRecalculateRequired)
            {
                RecalculateDynamicFog();
            }
        }

        public void Start()
        {
            // Vaults that already exist are lit first, and then the handler is attached so later
            // vaults are lit the same way.
            foreach (var value in _missionDataManager.Vaults)
            {
                MissionMessengerOnVaultSpawned(value.Value);
            }
            _missionMessenger.OnVaultSpawned += MissionMessengerOnVaultSpawned;

            _missionMessenger.OnUnitSpawned += OnUnitSpawned;
            _missionMessenger.OnTowerAdded += OnMissionTowerAdded;
            _missionMessenger.OnBuildingAdded += OnBuildingAdded;
            _missionMessenger.OnRoadPartAdded += OnRoadPartAdded;
            _missionMessenger.OnCampAdded += OnMissionCampAdded;
            _missionMessenger.OnCampRemoved += OnMissionCampRemoved;

            _missionMessenger.Register<ResetCacheTickEventArgs>(MissionEvent.ResetCacheTick, this);
            _missionMessenger.Register<NomadLandPartAddedEventArgs>(MissionEvent.NomadLandPartAdded, this);

            Register();
        }

        private void MissionMessengerOnVaultSpawned(Vault vault)
        {
            TryAddStaticLightSource(vault);
        }

        /// <summary>
        /// A point is full fog only when it and every neighbour from GetNeighbours are fogged; a
        /// fogged point next to a visible one returns false.
        /// </summary>
        public bool PointIsFullFog(Point location)
        {
            var isFog = !UnfoggedLocations.Contains(location);
            if (isFog)
            {
                var neighbours = location.GetNeighbours();
                for (int i = 0; i < neighbours.Length; i++)
                {
                    if (UnfoggedLocations.Contains(neighbours[i]))
                    {
                        isFog = false;
                        break;
                    }
                }
            }
            return isFog;
        }

        public bool PointIsFog(Point location)
        {
            var isFog = !UnfoggedLocations.Contains(location);
            return isFog;
        }

        public void Register()
        {
            _missionMessenger.Register(this);
        }

        public void Consume(NomadLandPartAddedEventArgs eventArgs)
        {
            TryAddStaticLightSource(eventArgs.NomadLandPart);
        }

        private void OnMissionCampAdded(object sender, CampAddedEventArgs eventArgs)
        {
            if (eventArgs.Camp is IWarriorCamp warriorCamp)
            {
                TryAddDynamicLightSource(warriorCamp);
            }
        }

        private void OnMissionCampRemoved(object sender, CampRemovedEventArgs e)
        {
            if (e.Camp is IDynamicAntiFog dynamicLightSource)
            {
                TryRemoveDynamicLightSource(dynamicLightSource);
            }
        }

        private void OnMissionTowerAdded(Tower tower)
        {
            TryAddDynamicLightSource(tower);
        }

        private void OnUnitSpawned(IUnit unit)
        {
            TryAddDynamicLightSource(unit);
        }

        /// <summary>
        /// Sources with AntiFogRange below 1 are neither stored nor subscribed to, so a later range
        /// change on them is not observed. Otherwise the source is stored, a rebuild is requested,
        /// and its movement, death, restore and range events each request another rebuild.
        /// </summary>
        public void TryAddDynamicLightSource(IDynamicAntiFog lightSource)
        {
            // Do not add if the building does not give any light
            var lightRange = lightSource.AntiFogRange;
            if (lightRange < 1)
            {
                return;
            }

            _dynamicAntiFogSources.Add(lightSource);
            _dynamicFogRecalculateRequired = true;

            if (lightSource is IMovingEntity entity)
            {
                entity.OnLocationChanged += RequestDynamicAntifogRecalculation;
            }

            if (lightSource is IAliveEntity aliveEntity)
            {
                aliveEntity.OnDestroyed += RequestDynamicAntifogRecalculation;
                aliveEntity.OnRestored += RequestDynamicAntifogRecalculation;
            }

            lightSource.OnAntiFogRangeChanged += RequestDynamicAntifogRecalculation;
        }

        /// <summary>
        /// Sources not in the list are ignored. Otherwise the handlers attached in
        /// TryAddDynamicLightSource are detached and a rebuild is requested, so the source's area
        /// is fogged again.
        /// </summary>
        public void TryRemoveDynamicLightSource(IDynamicAntiFog lightSource)
        {
            if (!_dynamicAntiFogSources.Contains(lightSource))
            {
                return;
            }

            _dynamicAntiFogSources.Remove(lightSource);

            if (lightSource is IMovingEntity entity)
            {
                entity.OnLocationChanged -= RequestDynamicAntifogRecalculation;
            }

            if (lightSource is IAliveEntity aliveEntity)
            {
                aliveEntity.OnDestroyed -= RequestDynamicAntifogRecalculation;
                aliveEntity.OnRestored -= RequestDynamicAntifogRecalculation;
            }

            lightSource.OnAntiFogRangeChanged -= RequestDynamicAntifogRecalculation;

            _dynamicFogRecalculateRequired = true;
        }

        /// <summary>
        /// Only blocks future unfogging; points already in UnfoggedLocations stay visible.
        /// </summary>
        public void AddToPermanentlyFoggedLocations(HashSet<Point> points)
        {
            _permanentlyFoggedLocations.UnionWith(points);
        }

        private void OnRoadPartAdded(object sender, RoadPartAddedEventArgs eventArgs)
        {
            TryAddStaticLightSource(eventArgs.RoadPart);
        }

        public void OnCastlePartAdded(CastlePart castlePart)
        {
            TryAddStaticLightSource(castlePart);
        }

        private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
        {
            TryAddStaticLightSource(eventArgs.Building);
        }

        private void RequestDynamicAntifogRecalculation()
        {
            _dynamicFogRecalculateRequired = true;
        }

        /// <summary>
        /// Has the event-handler signature, so the same request can be attached to the entity and
        /// range events.
        /// </summary>
        private void RequestDynamicAntifogRecalculation(object sender, EventArgs e)
        {
            RequestDynamicAntifogRecalculation();
        }

        /// <summary>
        /// Rebuilds the whole dynamic area in the reused scratch set, compares it with the previous
        /// area, and applies only the difference to UnfoggedLocations and the messenger.
        /// </summary>
        private void RecalculateDynamicFog()
        {
            // Calculate whole unfogged area
            _actualUnfoggedLocations.Clear();
            foreach (var item in _dynamicAntiFogSources)
            {
                // Dead sources give no light but stay in the list, so their OnRestored event can
                // light them again.
                if (item is IAliveEntity aliveEntity && aliveEntity.AliveState == AliveState.Dead)
                {
                    continue;
                }
                var lightRange = item.AntiFogRange;

                IEnumerable<Point> points;
                // When AdditionalAntiFogPoints is set, its points replace Location as the circle
                // centres; Distinct drops the duplicates where circles overlap.
                if (item.AdditionalAntiFogPoints == null)
                {
                    points = item.Location.GetCircleRange(lightRange);
                }
                else
                {
                    points = item.AdditionalAntiFogPoints.SelectMany(x => x.GetCircleRange(lightRange)).Distinct();
                }

                foreach (var point in points)
                {
                    // Statically lit points are already visible and permanent ones must stay
                    // fogged, so neither belongs to the dynamic area.
                    if (!_staticUnfoggedLocations.Contains(point) && !_permanentlyFoggedLocations.Contains(point))
                    {
                        _actualUnfoggedLocations.Add(point);
                    }
                }
            }

            // Fog not needed
            if (_actualUnfoggedLocations.Count > 0 && _dynamicUnfoggedLocations.Count == 0)
            {
                // First light after none. The scratch set is copied because it is cleared on the
                // next rebuild; then every point is unfogged and announced.
                _dynamicUnfoggedLocations = new HashSet<Point>(_actualUnfoggedLocations);

                UnFogLocations(_dynamicUnfoggedLocations);
                SendUnfoggedMessage(_actualUnfoggedLocations);
            }
            // Everything only fog
            else if (_actualUnfoggedLocations.Count == 0 && _dynamicUnfoggedLocations.Count > 0)
            {
                // No dynamic light is left, so the whole previous area is fogged again and the set
                // is emptied.
                UnfoggedLocations.ExceptWith(_dynamicUnfoggedLocations);
                SendFoggedMessage(_dynamicUnfoggedLocations);
                _dynamicUnfoggedLocations.Clear();
            }
            // Merge
            else if (_actualUnfoggedLocations.Count > 0 && _dynamicUnfoggedLocations.Count > 0)
            {
                // Only the difference is applied. For a previous area {A, B} and a new one {B, C},
                // C is unfogged and announced, A is fogged and announced, and B is left as it was.
                var newUnfoggedLocations = new HashSet<Point>(_actualUnfoggedLocations);
                newUnfoggedLocations.ExceptWith(_dynamicUnfoggedLocations);
                var newFoggedLocations = new HashSet<Point>(_dynamicUnfoggedLocations);
                newFoggedLocations.ExceptWith(_actualUnfoggedLocations);

                _dynamicUnfoggedLocations = new HashSet<Point>(_actualUnfoggedLocations);

                UnFogLocations(newUnfoggedLocations);
                // Removes points that a revealed static source may have lit during the
                // UnFogLocations call above, so those points stay visible.
                newFoggedLocations.ExceptWith(_staticUnfoggedLocations);
                UnfoggedLocations.ExceptWith(newFoggedLocations);

                SendUnfoggedMessage(newUnfoggedLocations);
                SendFoggedMessage(newFoggedLocations);
            }

            // Also reached when both areas are empty; in that case nothing else changes.
            _dynamicFogRecalculateRequired = false;
        }

        private void SendFoggedMessage(HashSet<Point> foggedLocations)
        {
            foreach (var item in foggedLocations)
            {
                _missionMessenger.LocationFogged(item);
            }
        }

        private void SendUnfoggedMessage(HashSet<Point> unfoggedLocations)
        {
            foreach (var item in unfoggedLocations)
            {
                _missionMessenger.LocationUnfogged(item);
            }
        }

        /// <summary>
        /// A fogged source is remembered and skipped while its location is fog. Once that location
        /// is visible, the source is unfogged, forgotten and handled like any other static source.
        /// Each newly lit point is unfogged, which can reveal further hidden sources in turn.
        /// </summary>
        public void TryAddStaticLightSource(IStaticAntiFog building)
        {
            if (building.IsFogged)
            {
                if (!_hiddenStaticAntiFogSources.ContainsKey(building.Location))
                {
                    _hiddenStaticAntiFogSources.Add(building.Location, building);
                }

                // UnFogLocation calls back here when it reaches the stored location, and the
                // source is processed then.
                if (PointIsFog(building.Location))
                {
                    return;
                }
                else
                {
                    building.Unfog();
                    _hiddenStaticAntiFogSources.Remove(building.Location);
                }
            }

            // Do not add if the building does not give any light
            var lightRange = building.AntiFogRange;
            if (lightRange < 1)
            {
                return;
            }

            var points = building.Location.GetCircleRange(lightRange);
            foreach (var item in points)
            {
                // Add returns false for points a static source has already lit; those are skipped,
                // so overlapping circles do not send a second message.
                if (_staticUnfoggedLocations.Add(item))
                {
                    UnFogLocation(item);
                    // A point taken over from the dynamic area was announced when it was lit
                    // dynamically. Removing it here also keeps a later rebuild from fogging it.
                    if (_dynamicUnfoggedLocations.Remove(item))
                    {
                        // Already unfogged
                    }
                    else if (!_permanentlyFoggedLocations.Contains(item))
                    {
                        // Permanently fogged points are not announced, because UnFogLocation left
                        // them out of UnfoggedLocations.
                        _missionMessenger.LocationUnfogged(item);
                    }
                }
            }
        }

        /// <summary>
        /// A permanently fogged point is left out entirely, and any hidden static source stored
        /// there stays hidden.
        /// </summary>
        private void UnFogLocation(Point location)
        {
            if (_permanentlyFoggedLocations.Contains(location))
            {
                return;
            }

            UnfoggedLocations.Add(location);
            // The recursive call lets reveals chain: a revealed source lights its circle, and that
            // circle may reveal more hidden sources.
            if (_hiddenStaticAntiFogSources.TryGetValue(location, out var building))
            {
                TryAddStaticLightSource(building);
            }
        }

        private void UnFogLocations(HashSet<Point> locations)
        {
            // Loops over a copy because revealing a hidden source removes points from
            // _dynamicUnfoggedLocations, which is the set passed in on the first-light path.
            foreach (var location in locations.ToArray())
            {
                UnFogLocation(location);
            }
        }

        /// <summary>
        /// The same deferred rebuild as OnRecalculatePathTick. MonoService triggers it at the start
        /// of every tick, before the path tick, so changes from the previous tick are applied
        /// first.
        /// </summary>
        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (_dynamicFogRecalculateRequired)
            {
                RecalculateDynamicFog();
            }
        }

        /// <summary>
        /// Only the dynamic source list is cleared here.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();

            _dynamicAntiFogSources.Clear();
        }
    }
}
