/*
 * Gathers per-mission statistics from messenger events: kills, player cards, vaults, AoE damage,
 * nights, scaled play time, and defence points for each map direction. When a camp, castle or
 * castle part changes, the points at its location are recalculated into a whole-mission statistic
 * and a per-wave one. At each wave spawn, the per-wave share facing the incoming wave is recorded.
 * GetMissionStatistic then combines everything.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Environments;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
    public class MissionStatisticService : BaseEntity, IOnMissionOnCastlePartAddedConsumer, IOnMissionCampStackedConsumer,
        IOnMissionCastleAddedConsumer, IOnMissionCastlesUnitedConsumer, IOnMissionVaultOpenedConsumer,
        IMissionEventConsumer<TickEventArgs>, IMissionEventConsumer<NightStartedEventArgs>
    {
        /// <summary>
        /// These weights are used by GetDefencePointsByLocation: one per camp unit, three per
        /// castle part, and two more for each corner of a part that has a structure.
        /// </summary>
        private const int DefPointForUnit = 1;
        private const int DefPointForCastlePart = 3;
        private const int DefPointForTower = 2;
        
        private readonly MissionMessenger _missionMessenger;
        private WarriorService _warriorService;
        private readonly IMissionDataManager _missionDataManager;
        private readonly WaveService _waveService;

        private readonly List<float> _wavesPreparingWeight;
        private int _aoeDamageDealt;
        private int _orxKilled;
        private int _cardsPlayedByPlayer;
        private int _vaultsOpened;
        
        private readonly int _plannedTime;
        private float _actualTime;
        private int _totalOrxKilledHealth;
        private int _totalOrxKilledDamage;
        private int _nightsEncountered;
        
        public PlayerDefenceStatistic DefenceStatistic { get; }
        /// <summary>
        /// Holds only the points gathered since the last wave spawn; OnMissionWaveSpawned replaces
        /// it with a fresh instance.
        /// </summary>
        private PlayerDefenceStatistic _wavePreparingDefenceStatistic = new PlayerDefenceStatistic();

        public MissionStatisticService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager,
            WaveService waveService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _waveService = waveService;
            _missionMessenger.Register(this);

            DefenceStatistic = new PlayerDefenceStatistic();

            _wavesPreparingWeight = new List<float>();

            // Planned time is fixed here, from the waves queued at construction.
            _plannedTime = CalculatePlannedTime(_waveService.WavesToSpawn);
        }

        public void Start(WarriorService warriorService)
        {
            // GetDefencePointsByLocation reads the warrior service, so Start must run before any
            // location is recalculated.
            _warriorService = warriorService;
            _missionMessenger.OnWaveSpawned += OnMissionWaveSpawned;
            _missionMessenger.OnCampAdded += OnMissionCampAdded;
            _missionMessenger.OnOrxKilled += OnOrxKilled;
            _missionMessenger.OnCardPlayed += OnCardPlayed;
            _missionMessenger.Register<TickEventArgs>(MissionEvent.Tick, this);
            _missionMessenger.Register<NightStartedEventArgs>(MissionEvent.NightStarted, this);
        }

        public void Consume(TickEventArgs eventArgs)
        {
            // Time is scaled by game speed, e.g. a 0.02 s frame at speed 2 adds 0.04 s. The total
            // is rounded up when reported.
            _actualTime += eventArgs.DeltaTime * eventArgs.GameSpeed;
        }

        public void Consume(NightStartedEventArgs eventArgs)
        {
            _nightsEncountered++;
        }

        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            if (!e.MissionCard.CardData.IsOrxCard)
            {
                _cardsPlayedByPlayer++;
            }
        }

        private void OnOrxKilled(object sender, UnitKilledEventArgs e)
        {
            _orxKilled++;
            // Every kill is counted, but health and damage are summed only for victims that are
            // IBaseOrxUnit.
            if (e.Victim is IBaseOrxUnit orx)
            {
                _totalOrxKilledHealth += orx.Health;
                _totalOrxKilledDamage += orx.DamageValue;
            }
        }

        public void TryApplyAoEDamage(IDamageInfo damageInfo)
        {
            if (damageInfo.IsAoe)
            {
                _aoeDamageDealt += damageInfo.Damage;
            }
        }

        public MissionStatistic GetMissionStatistic()
        {
            // Mean of the per-wave preparing fractions; with no waves recorded this is 0/0 and
            // gives NaN.
            var meanPreparingPrecent = _wavesPreparingWeight.Sum() / _wavesPreparingWeight.Count;
            var maxSectorPoints = DefenceStatistic.Sectors.Max(x => x.Value.GetSectorPoints());
            var minSectorPoints = DefenceStatistic.Sectors.Min(x => x.Value.GetSectorPoints());
            // Ratio of the weakest sector to the strongest, e.g. sector points 2, 4 and 8 give 2/8
            // = 0.25.
            var initQoWPercent = (float) minSectorPoints / maxSectorPoints;
            return new MissionStatistic(meanPreparingPrecent, initQoWPercent, _aoeDamageDealt, _orxKilled, 
                _cardsPlayedByPlayer, _vaultsOpened, _plannedTime, Mathf.CeilToInt(_actualTime),
                _totalOrxKilledHealth, _totalOrxKilledDamage, _nightsEncountered);
        }

        private float PlayerPreparingOnNearWaveSpawn()
        {
            // The query is lazy, so it runs again for each Contains call below.
            var waveDirections = _waveService.GetNearWaveParts().Select(x => x.Location.GetPointDirection());
            var maxDefPointsSum = _wavePreparingDefenceStatistic.Sectors.Sum(x => x.Value.GetSectorPoints()); // maximum points for a single wave

            // Gives the share of points gained since the last wave that lie in the wave's
            // directions, e.g. 6 of 10 points in the attacked sector gives 0.6. With no points at
            // all it returns 0.
            if (maxDefPointsSum > 0)
            {
                var earnedDefPointsSum = _wavePreparingDefenceStatistic.Sectors
                    .Where(dir => waveDirections.Contains(dir.Key)).Sum(y => y.Value.GetSectorPoints());
                return (float) earnedDefPointsSum / maxDefPointsSum;
            }

            return 0;
        }

        private void RecalculateLocation(Point location)
        {
            var direction = location.GetPointDirection();
            
            // The same points go into both statistics, so the per-wave one matches the
            // whole-mission one for locations changed since the last wave.
            DefenceStatistic.Sectors[direction].UpdateDefenceSource(location, GetDefencePointsByLocation(location));
            
            _wavePreparingDefenceStatistic.Sectors[direction].UpdateDefenceSource(location, GetDefencePointsByLocation(location));
        }

        private int GetDefencePointsByLocation(Point location)
        {
            int defPointsSum = 0;

            // The origin point never earns defence points.
            if(location == new Point(0, 0)) return 0;

            if (_warriorService.CampExists(location))
            {
                // A location can hold both a camp and a castle part, e.g. 4 units plus a part with
                // a structure and 2 corners gives 4 + 3 + 2*2 = 11.
                defPointsSum += _warriorService.GetCampByLocation(location).Units.Count * DefPointForUnit;
            }
            
            var castlePart = _missionDataManager.CastleParts.Values.FirstOrDefault(x => x.Location == location);
            if (castlePart != null)
            {
                if (castlePart.Structure != null)
                {
                    var cornersCount = CornerHelper.GetCornersForCastlePart(castlePart, true).Count();
                    defPointsSum += DefPointForCastlePart + (cornersCount * DefPointForTower);
                }
                else
                {
                    defPointsSum += DefPointForCastlePart;
                }
            }

            return defPointsSum;
        }

        public void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds)
        {
            // Every part of the resulting castle is recalculated; the ids of the merged castles
            // are not read.
            foreach (var part in newCastle.CastleParts)
            {
                RecalculateLocation(part.Location);
            }
        }

        public void OnMissionCastleAdded(Castle castle)
        {
            RecalculateLocation(castle.CentralPosition);
        }

        public void OnCampStacked(Guid campId)
        {
            var camp = _missionDataManager.Camps[campId];
            RecalculateLocation(camp.Location);
        }

        private void OnMissionCampAdded(object sender, CampAddedEventArgs eventArgs)
        {
            RecalculateLocation(eventArgs.Camp.Location);
        }

        public void OnCastlePartAdded(CastlePart castlePart)
        {
            RecalculateLocation(castlePart.Location);
        }

        private void OnMissionWaveSpawned(object sender, WaveSpawnedEventArgs eventArgs)
        {
            // The fraction must be taken before the reset, because it reads the per-wave statistic
            // that the next line replaces.
            _wavesPreparingWeight.Add(PlayerPreparingOnNearWaveSpawn());
            _wavePreparingDefenceStatistic = new PlayerDefenceStatistic();
        }

        public void OnMissionVaultOpened(Vault vault)
        {
            _vaultsOpened++;
        }

        private int CalculatePlannedTime(Queue<Wave> waves)
        {
            // Latest spawn time rounded up, plus 30 seconds, e.g. waves at 12.2 s and 95.5 s give
            // 96 + 30 = 126.
            return waves.Max(x => Mathf.CeilToInt(x.SpawnTimeFromStartSec)) + 30; //for statistics
        }
    }
}
