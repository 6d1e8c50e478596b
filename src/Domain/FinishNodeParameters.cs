using System;
using System.Collections.Generic;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Все, что нужно отправить в CampaignService, когда вызывается метод CampaignStoryService-а FinishNode.
    /// </summary>
    public class FinishNodeParameters
    {
        public string[] Rewards { get; set; }
        public Dictionary<Guid, CampaignCard> Cards { get; set; }
        public int CorruptionIncrement { get; set; }
        public int OrxCardRewardCountIncrement { get; set; }
        public MissionStatistic Statistic { get; set; }
    }
}
