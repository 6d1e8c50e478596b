/*
 * Immutable summary of a finished campaign: win flag, experience before and after, faction code,
 * boss code and the cards unsealed. The score is copied from the campaign statistic, and the rank
 * letter comes from the integer average of the per-mission ranks.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain
{
    public class CampaignResult
    {
        public bool IsWin { get; }

        public string CampaignResultBossCode { get; }

        public int EndExp { get; }

        public int StartExp { get; }

        public string FractionCode { get; }

        public CampaignStatistic CampaignStatistic { get; }

        public HashSet<string> UnsealedCardsDuringCampaign { get; }

        public int Score { get; }

        public string Rank { get; }


        public CampaignResult(bool isWin, int endExp, string fractionCode, int startExp,
            string campaignResultBossCode, CampaignStatistic campaignStatistic, HashSet<string> unsealedCardsDuringCampaign)
        {
            EndExp = endExp;
            StartExp = startExp;
            FractionCode = fractionCode;
            IsWin = isWin;
            CampaignResultBossCode = campaignResultBossCode;
            this.CampaignStatistic = campaignStatistic;
            UnsealedCardsDuringCampaign = unsealedCardsDuringCampaign;
            Score = campaignStatistic.Score;

            // Null mission ranks give an empty rank string, while an empty list averages to 0 and
            // gives "E".
            if (campaignStatistic.MissionRanks == null)
                Rank = string.Empty;
            else
                Rank = ConvertRankToLetter(CalculateRank(campaignStatistic.MissionRanks));
        }

        private int CalculateRank(List<int> missionRanks)
        {
            int count = missionRanks.Count;
            if (count == 0)
                return 0;
            
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += missionRanks[i];

            // Integer division truncates the average; for ranks 6 and 7 the sum is 13, and 13 / 2
            // gives 6, which is "S".
            return sum / count;
        }

        private string ConvertRankToLetter(int rank)
        {
            // Thresholds are checked from highest to lowest, so 7 or more gives "S+" and anything
            // below 2, including negatives, gives "E".
            if (rank >= 7)
                return "S+";
            if (rank >= 6)
                return "S";
            if (rank >= 5)
                return "A";
            if (rank >= 4)
                return "B";
            if (rank >= 3)
                return "C";
            if (rank >= 2)
                return "D";
            
            return "E";
        }
    }
}
