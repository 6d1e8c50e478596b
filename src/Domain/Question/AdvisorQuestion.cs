/*
 * Builds a reward question whose card offer excludes every adviser card the campaign already
 * holds, or restores such a question from saved state with the answers it had.
 */
using System.Linq;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain.Question
{
    public sealed class AdvisorQuestion : BaseRewardQuestion
    {
        public AdvisorQuestion(QuestionModel model, ICampaignService campaignService, IGameDataManager gameDataManager, bool isPassed = false) :
            base(model, campaignService, gameDataManager, GetUsedCardCodes(campaignService), isPassed)
        {
        }

        public AdvisorQuestion(QuestionSaveModel saveModel, ICampaignService campaignService, IGameDataManager gameDataManager) :
            base(saveModel, campaignService, gameDataManager)
        {
        }

        /// <summary>
        /// Collects the codes of all campaign cards whose type is Adviser. The base receives this
        /// list as usedCardCodes, so a campaign with no advisers passes an empty list rather than
        /// null.
        /// </summary>
        private static System.Collections.Generic.List<string> GetUsedCardCodes(ICampaignService campaignService)
        {
            return campaignService.Campaign.Cards.Values.Where(x => x.CardData.CardType == CardType.Adviser)
                    .Select(x => x.Code).ToList();
        }
    }
}
