/*
 * An act node is one stop on a campaign map. It is built either fresh from a node code or from a
 * version 6 save model, and both paths chain into a private constructor that stores the identity
 * fields and, for non-mission types, fills title, description and node view from that type's
 * game-data table. Mission nodes instead get a Mission whose sub-biome supplies those values. A
 * node moves from Inactive to Active through TryActivate, then from Active to Passed through
 * Finish, which saves the campaign and raises a finished event on the campaign messenger.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.EventArguments.Campaign;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Question;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models;
using Orx.Core.SaveData.Models.ContentVersion6;
using System;

namespace Orx.Core.Domain
{
    public class ActNode
    {
        private readonly ICampaignService _campaignService;
        private readonly CampaignMessenger _campaignMessenger;

        /// <summary>
        /// Id is simply the seed, so two nodes built with the same seed report the same Id.
        /// </summary>
        public int Id => Seed;

        public int Seed { get; }

        public ActNodeType Type { get; }

        /// <summary>
        /// Only shop and unlockable shop nodes count as reopened; every other node type returns
        /// false.
        /// </summary>
        public bool IsReopened => Type == ActNodeType.Shop || Type == ActNodeType.UnlockableShop;

        public ActNodeState State { get; private set; }

        public string NodeCode { get; }

        public string TitleTranslation { get; private set; }

        public string DescriptionTranslation { get; private set; }

        public bool EnabledInDemo { get; }

        public NodeViewModel NodeView { get; private set; }

        public Mission Mission { get; }

        public int[] BottomNodeIds { get; }

        public IQuestion PreQuestion { get; private set; }

        public int StageIndex { get; }

        /// <summary>
        /// The node type is resolved from game data by code before the private constructor runs, so
        /// a code found in none of the node tables throws NotSupportedException.
        /// </summary>
        public ActNode(
            int seed,
            string nodeCode,
            int[] bottomNodeIds,
            string fractionCode,
            string subFractionCode,
            int stageIndex,
            bool enabledInDemo,
            string orxCommanderCode,
            string orxBossCode,
            IGameDataManager gameDataManager,
            ICampaignService campaignService,
            IStoryProgressService storyProgressService,
            CampaignMessenger campaignMessenger,
            int actCode)
            : this(seed, nodeCode, GetActNodeTypeByCode(nodeCode, gameDataManager), bottomNodeIds,
                gameDataManager, campaignService, enabledInDemo, campaignMessenger)
        {
            StageIndex = stageIndex;
            // Mission translations are set here rather than in the private constructor because
            // Mission is only created after the chained constructor has returned.
            if (Type == ActNodeType.Mission)
            {
                Mission = new Mission(nodeCode, seed, fractionCode, subFractionCode, orxCommanderCode,
                    orxBossCode, gameDataManager, storyProgressService, actCode);
                SetTranslationsAndNodeView(Mission.SubBiome.TitleTranslation,
                    Mission.SubBiome.DescriptionTranslation, Mission.SubBiome.NodeViewCode, gameDataManager);
            }
        }

        /// <summary>
        /// Unlike the fresh path, type and state come straight from the save model, and the
        /// commander and boss codes are the saved ones rather than passed in.
        /// </summary>
        internal ActNode(ActNodeSaveModelv6 actNodeSaveModel, string fractionCode, string subFractionCode,
            int stageIndex, IGameDataManager gameDataManager, ICampaignService campaignService,
            IStoryProgressService storyProgressService, CampaignMessenger campaignMessenger, int actCode)
            : this(actNodeSaveModel.Seed, actNodeSaveModel.NodeCode, actNodeSaveModel.Type, actNodeSaveModel.BottomNodeIds,
                gameDataManager, campaignService, actNodeSaveModel.EnabledInDemo, campaignMessenger, actNodeSaveModel.State)
        {
            StageIndex = stageIndex;
            if (Type == ActNodeType.Mission)
            {
                Mission = new Mission(NodeCode, Seed, fractionCode, subFractionCode,
                    actNodeSaveModel.OrxCommanderCode, actNodeSaveModel.BossCode,
                    gameDataManager, storyProgressService, actCode);
                SetTranslationsAndNodeView(Mission.SubBiome.TitleTranslation, Mission.SubBiome.DescriptionTranslation,
                    Mission.SubBiome.NodeViewCode, gameDataManager);
            }

            
            // A saved pre-question is rebuilt only when its code still exists in the question
            // table; if the code is gone, PreQuestion stays null and no error is raised.
            if (actNodeSaveModel.PreQuestionSaveModel != null)
            {
                QuestionSaveModel questionSaveModel = actNodeSaveModel.PreQuestionSaveModel;
                
                if (gameDataManager.Questions.
                    TryGetItem(questionSaveModel.Code, out QuestionModel questionModel))
                {
                    PreQuestion = QuestionFactory.GetQuestion(questionSaveModel, questionModel,
                        campaignService, gameDataManager);
                }
            }
        }
        
        /// <summary>
        /// State defaults to Inactive for fresh nodes, while the save path passes the stored state
        /// through.
        /// </summary>
        private ActNode(int seed, string nodeCode, ActNodeType type, int[] bottomNodeIds,
            IGameDataManager gameDataManager, ICampaignService campaignService, bool enabledInDemo, 
            CampaignMessenger campaignMessenger, ActNodeState state = ActNodeState.Inactive)
        {
            _campaignService = campaignService;
            _campaignMessenger = campaignMessenger;
            
            Seed = seed;
            State = state;
            NodeCode = nodeCode;
            BottomNodeIds = bottomNodeIds;
            EnabledInDemo = enabledInDemo;
            Type = type;
            
            // Each non-mission type reads its own table with the node code; Mission breaks without
            // setting translations, which the public constructors set after creating the Mission,
            // and any other enum value throws ArgumentOutOfRangeException.
            switch (Type)
            {
                case ActNodeType.Shop:
                    {
                        ShopNodeModel model = gameDataManager.ShopNodes.GetItem(nodeCode);
                        SetTranslationsAndNodeView(model.TitleTranslation, model.DescriptionTranslation, model.NodeViewCode, gameDataManager);
                    }
                    break;
                case ActNodeType.Reward:
                    {
                        RewardNodeModel model = gameDataManager.RewardNodes.GetItem(nodeCode);
                        SetTranslationsAndNodeView(model.TitleTranslation, model.DescriptionTranslation, model.NodeViewCode, gameDataManager);
                    }
                    break;
                case ActNodeType.Upgrade:
                    {
                        UpgradeNodeModel model = gameDataManager.UpgradeNodes.GetItem(nodeCode);
                        SetTranslationsAndNodeView(model.TitleTranslation, model.DescriptionTranslation, model.NodeViewCode, gameDataManager);
                    }
                    break;
                case ActNodeType.Enchant:
                    {
                        EnchantNodeModel model = gameDataManager.EnchantNodes.GetItem(nodeCode);
                        SetTranslationsAndNodeView(model.TitleTranslation, model.DescriptionTranslation, model.NodeViewCode, gameDataManager);
                    }
                    break;
                case ActNodeType.UnlockableShop:
                    {
                        UnlockableShopNodeModel model = gameDataManager.UnlockableShopNodes.GetItem(nodeCode);
                        SetTranslationsAndNodeView(model.TitleTranslation, model.DescriptionTranslation, model.NodeViewCode, gameDataManager);
                    }
                    break;
                case ActNodeType.Mission:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Finish works only on an Active node, so TryActivate must have run first; a second Finish
        /// throws because State is then Passed.
        /// </summary>
        public void Finish()
        {
            if (State != ActNodeState.Active)
            {
                throw new ApplicationException($"ActNode: Unable to Finish() node: state = {State}");
            }

            if (Type == ActNodeType.UnlockableShop)
            {
                // Unlockable shop products are finished before the save, so the saved campaign
                // includes that change.
                UnlockableShopService.Instance.FinishProducts();
            }
            
            // The campaign is saved before State becomes Passed and before
            // ActNodeFinishedEventArgs is sent to listeners.
            _campaignService.Save(_campaignService.Campaign);
            State = ActNodeState.Passed;
            _campaignMessenger.Invoke(new ActNodeFinishedEventArgs());
        }

        internal void SetPreQuestion(IQuestion question)
        {
            PreQuestion = question;
        }

        /// <summary>
        /// Tables are checked in a fixed order: missions, shops, rewards, enchants, upgrades, then
        /// unlockable shops. A code present in two tables takes the first match; for example, a
        /// code in both Missions and ShopNodes becomes a Mission node.
        /// </summary>
        private static ActNodeType GetActNodeTypeByCode(string nodeCode, IGameDataManager gameDataManager)
        {
            if (gameDataManager.Missions.HasItem(nodeCode))
            {
                return ActNodeType.Mission;
            }
            else if (gameDataManager.ShopNodes.HasItem(nodeCode))
            {
                return ActNodeType.Shop;
            }
            else if (gameDataManager.RewardNodes.HasItem(nodeCode))
            {
                return ActNodeType.Reward;
            }
            else if (gameDataManager.EnchantNodes.HasItem(nodeCode))
            {
                return ActNodeType.Enchant;
            }
            else if (gameDataManager.UpgradeNodes.HasItem(nodeCode))
            {
                return ActNodeType.Upgrade;
            }
            else if (gameDataManager.UnlockableShopNodes.HasItem(nodeCode))
            {
                return ActNodeType.UnlockableShop;
            }
            else
            {
                throw new NotSupportedException($"Can't find node by code {nodeCode}!");
            }
        }

        /// <summary>
        /// Despite its name this never returns false: it either returns true or throws, and only an
        /// Inactive node can be activated, so a repeat call throws.
        /// </summary>
        internal bool TryActivate()
        {
            if (State != ActNodeState.Inactive)
            {
                throw new ApplicationException($"ActNode: Unable to Activate() node: state = {State}");
            }

            State = ActNodeState.Active;
            return true;
        }
        
        /// <summary>
        /// All node types go through here; the node view is looked up by code in the NodeViews
        /// table, while the two translation strings are stored as given.
        /// </summary>
        private void SetTranslationsAndNodeView(string titleTranslation, string descriptionTranslation, string nodeViewCode, IGameDataManager gameDataManager)
        {
            TitleTranslation = titleTranslation;
            DescriptionTranslation = descriptionTranslation;
            NodeView = gameDataManager.NodeViews.GetItem(nodeViewCode);
        }
    }
}
