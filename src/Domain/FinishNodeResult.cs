/*
 * Reports how finishing a node ended: either the corruption before the node and the amount it
 * added, or a finished campaign with its result.
 */
namespace Orx.Core.Domain
{
    public class FinishNodeResult
    {
        public bool IsCampaignFinished { get; }
        public CampaignResult CampaignResult { get; }
        public int CorruptionBeforeAddingIncrement { get; set; }
        public int CorruptionIncrement { get; set; }

        public FinishNodeResult(int corruptionBeforeAddingIncrement, int corruptionIncrement)
        {
            CorruptionBeforeAddingIncrement = corruptionBeforeAddingIncrement;
            CorruptionIncrement = corruptionIncrement;
        }

        /// <summary>
        /// In this form both corruption values stay at zero.
        /// </summary>
        public FinishNodeResult(CampaignResult campaignResult)
        {
            IsCampaignFinished = true;
            CampaignResult = campaignResult;
        }
    }
}
