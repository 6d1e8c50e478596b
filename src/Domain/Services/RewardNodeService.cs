/*
 * Runs a campaign reward node. Construction requires the active node to be a reward node. It
 * restores that node's saved RewardNode when the saved id matches, or builds a new one and saves
 * it at once, so reloading shows the same rewards. Skipping or receiving a reward finishes the
 * node through CampaignService and clears the saved state.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Orx.Core.Utils;

namespace Orx.Core.Domain.Services
{
    public class RewardNodeService
    {
        private readonly ILocalStorage _localStorage;
        private readonly CampaignService _campaignService;

        public static RewardNodeService Instance { get; set; }

        public RewardNode RewardNode { get; }

        public RewardNodeService(
            IGameDataManager gameDataManager,
            ILocalStorage localStorage,
            CampaignService campaignService)
        {
            _localStorage = localStorage;
            _campaignService = campaignService;

            var node = campaignService.Campaign.ActiveNode;

            if (node.Type != ActNodeType.Reward)
            {
                // Constructing the service for any other active node type throws.
                throw new System.NotSupportedException($"{nameof(RewardNodeService)}: Invalid node type {node.Type}!");
            }

            var rewardNodeSaveModel = _localStorage.Load<RewardNodeSaveModel>(SaveModelCode.RewardNodeSaveModel);

            // A save left from a different node is ignored and overwritten.
            if (rewardNodeSaveModel != null && rewardNodeSaveModel.Id == node.Id)
            {
                RewardNode = new RewardNode(gameDataManager, this, rewardNodeSaveModel);
            }
            else
            {
                RewardNode = new RewardNode(gameDataManager, this, campaignService);

                Save();
            }
        }

        internal void Skip()
        {
            _campaignService.FinishActiveNode();
            Clear();
        }

        internal void ReceiveReward(string cardCode)
        {
            // The card is added to the campaign before the node is finished.
            _campaignService.AddCard(cardCode);
            _campaignService.FinishActiveNode();
            Clear();
        }

        private void Save()
        {
            _localStorage.Save(SaveModelCode.RewardNodeSaveModel, new RewardNodeSaveModel(RewardNode));
        }

        private void Clear()
        {
            // Clearing makes the next reward node start fresh rather than reuse this save.
            _localStorage.Clear(SaveModelCode.RewardNodeSaveModel);
        }
    }
}
