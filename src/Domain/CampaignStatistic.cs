/*
 * Accumulates statistics across a campaign. Totals are kept for counters such as kills, cards
 * played, vaults and nights, along with a list of mission ranks, a score and two per-mission float
 * series. It starts empty or is restored from a save model, and UpdateWithMissionStatistic folds
 * in each finished mission. PlayerDefenceStatistic keeps one sector per Direction value, and each
 * sector maps grid points to the defence points last reported for them.
 */
using System.Collections.Generic;
using Orx.Core.SaveData.Models;
using System;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public class CampaignStatistic
    {
        /// <summary>
        /// Степень, до которой игрока ставил защиту в направлении волны. Полная степень-1 (вначале или если не ставил защиту, то = 0)
        /// </summary>
        public Statistic PlayerPreparingDefenceOnNearWaveDirectionStatistic { get; }

        /// <summary>
        /// Степень строительства защиты в каждом направлении поровну. Полная степень - 1 (вначале или если не ставил защиту, то = 0)
        /// </summary>
        public Statistic PlayerBuildingDefenceEvenlyOnAllDirection { get; }
        
        public int AoEDamageDealt { get; private set; }
        public int OrxKilled { get; private set; }
        public int CardsPlayedByPlayer { get; private set; }
        public int VaultsOpened { get; private set; }
        public int NightsEncountered { get; private set; }
        public List<int> MissionRanks { get; private set; }
        public int Score { get; private set; }

        public CampaignStatistic()
        {
            PlayerPreparingDefenceOnNearWaveDirectionStatistic = new Statistic();
            PlayerBuildingDefenceEvenlyOnAllDirection = new Statistic();
        }

        public CampaignStatistic(CampaignStatisticSaveModel campaignStatisticSaveModel)
        {
            PlayerPreparingDefenceOnNearWaveDirectionStatistic =
                new Statistic(campaignStatisticSaveModel.PlayerPreparingDefenceOnNearWaveDirectionStatistic);
            PlayerBuildingDefenceEvenlyOnAllDirection =
                new Statistic(campaignStatisticSaveModel.PlayerBuildingDefenceEvenlyOnAllDirection);
            AoEDamageDealt = campaignStatisticSaveModel.AoEDamageDealt;
            OrxKilled = campaignStatisticSaveModel.OrxKilled;
            MissionRanks = campaignStatisticSaveModel.MissionRanks;
            Score = campaignStatisticSaveModel.Score;
            CardsPlayedByPlayer = campaignStatisticSaveModel.CardsPlayedByPlayer;
            VaultsOpened = campaignStatisticSaveModel.VaultsOpened;
            NightsEncountered = campaignStatisticSaveModel.NightsEncountered;
        }

        public void UpdateWithMissionStatistic(MissionStatistic missionStatistic)
        {
            // Each mission appends one value to each series, and Statistic.Weight later averages
            // them.
            PlayerPreparingDefenceOnNearWaveDirectionStatistic.StatisticData.Add(missionStatistic
                .PlayerPreparingDefenceOnNearWaveDirection);
            PlayerBuildingDefenceEvenlyOnAllDirection.StatisticData.Add(missionStatistic
                .PlayerBuildingDefenceEvenlyOnAllDirection);
            AoEDamageDealt += missionStatistic.AoEDamageDealt;
            OrxKilled += missionStatistic.OrxKilled;
            CardsPlayedByPlayer += missionStatistic.CardsPlayedByPlayer;
            VaultsOpened += missionStatistic.VaultsOpened;
            NightsEncountered += missionStatistic.NightsEncountered;

            // MissionRanks stays null after the parameterless constructor, and may also be null in
            // a loaded save. It is created here on the first mission.
            if (MissionRanks == null)
                MissionRanks = new List<int>(16);

            MissionRanks.Add(missionStatistic.Rank);
            Score += missionStatistic.Score;
        }
    }
}

namespace Orx.Core.Domain
{
    public class PlayerDefenceStatistic
    {
        public Dictionary<Direction, PlayerDefenceSectorInfo> Sectors;

        public PlayerDefenceStatistic()
        {
            Sectors = new Dictionary<Direction, PlayerDefenceSectorInfo>();
            // Adds one empty sector for every value Enum.GetValues returns for Direction.
            foreach (var direction in Enum.GetValues(typeof(Direction)).Cast<Direction>())
            {
                Sectors.Add(direction, new PlayerDefenceSectorInfo());
            }
        }
    }

    public class PlayerDefenceSectorInfo
    {
        public Dictionary<Point, int> DefenceSources { get; }

        public PlayerDefenceSectorInfo()
        {
            DefenceSources = new Dictionary<Point, int>();
        }

        public int GetSectorPoints()
        {
            // Returns 0 for a sector with no sources. With (1,1)=3 and (2,2)=4 it returns 7.
            return DefenceSources.Sum(x => x.Value);
        }

        /// <summary>
        /// A location holds only its latest value, it is never added to. Reporting (1,1)=3 and then
        /// (1,1)=5 leaves 5 there, not 8.
        /// </summary>
        public void UpdateDefenceSource(Point location, int points)
        {
            if (DefenceSources.ContainsKey(location))
            {
                DefenceSources[location] = points;
                return;
            }

            DefenceSources.Add(location, points);
        }
    }
}
