/*
 * Serializable snapshot of campaign statistics: the parameterless constructor serves
 * deserialization, and the other constructor copies each counter from a CampaignStatistic and
 * wraps its two Statistic objects in StatisticSaveModel.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class CampaignStatisticSaveModel: ISaveModel
    {
        public int AoEDamageDealt { get; set; }

        public int OrxKilled { get; set; }

        public int CardsPlayedByPlayer { get; set; }

        public int VaultsOpened { get; set; }

        public int NightsEncountered { get; set; }

        public List<int> MissionRanks { get; set; }

        public int Score { get; set; }

        /// <summary>
        /// These two are public fields, not properties like the counters above, so code that
        /// reflects over properties only will not see them.
        /// </summary>
        public StatisticSaveModel PlayerPreparingDefenceOnNearWaveDirectionStatistic;

        public StatisticSaveModel PlayerBuildingDefenceEvenlyOnAllDirection;

        public CampaignStatisticSaveModel()
        {
        }

        /// <summary>
        /// Expects a non-null statistic. Both nested statistics are passed to StatisticSaveModel's
        /// constructor, which reads their StatisticData, so they must be non-null too.
        /// </summary>
        public CampaignStatisticSaveModel(CampaignStatistic statistic)
        {
            PlayerPreparingDefenceOnNearWaveDirectionStatistic = new StatisticSaveModel(statistic.PlayerPreparingDefenceOnNearWaveDirectionStatistic);
            PlayerBuildingDefenceEvenlyOnAllDirection = new StatisticSaveModel(statistic.PlayerBuildingDefenceEvenlyOnAllDirection);
            AoEDamageDealt = statistic.AoEDamageDealt;
            OrxKilled = statistic.OrxKilled;
            MissionRanks = statistic.MissionRanks;
            Score = statistic.Score;
            CardsPlayedByPlayer = statistic.CardsPlayedByPlayer;
            VaultsOpened = statistic.VaultsOpened;
            NightsEncountered = statistic.NightsEncountered;
        }
    }
}
