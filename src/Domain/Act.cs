/*
 * Represents one campaign act as rows of nodes plus the images, description, boss and reward
 * settings used to show it. An act is built either from a campaign model with ready nodes or from
 * a save model, in which case every ActNode is rebuilt from its saved data. Both public
 * constructors first chain to the private one, which copies perks and reward increments from the
 * game data entry for the act code. They then fill Nodes and call PrepareView, which reads the
 * last row. Finish marks the act passed once a node in that last row is passed.
 */
using System;
using System.Linq;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.SaveData.Models.ContentVersion6;
using Cell = Orx.Core.Common.Cell;

namespace Orx.Core.Domain
{
    public class Act
    {
        /// <summary>
        /// Outer index is the row. Each node is given its row index when it is rebuilt, and the
        /// last row holds the final nodes that Finish and PrepareView look at.
        /// </summary>
        public ActNode[][] Nodes { get; }
        public bool IsPassed { get; private set; }
        public int ActCode { get; }
        public string BackgroundTopImage { get; private set; }
        public string BackgroundMiddleImage { get; private set; }
        public string BackgroundBottomImage { get; private set; }
        public string TransitionImage { get; private set; }
        public string FinalImage { get; private set; }
        public string Description { get; private set; }
        public string BossCode { get; private set; }
        public string[] Perks { get; }
        public System.Collections.Generic.Dictionary<int, int> RewardTiersIncrement { get; }
        public System.Collections.Generic.Dictionary<CardRareType, int> RewardRareTypesIncrement { get; }
        public System.Collections.Generic.Dictionary<CardSuperType, int> RewardCardSuperTypesIncrement { get; }
        public System.Collections.Generic.Dictionary<CardRareType, int> RewardOrxRareTypesIncrement { get; }
        public string FactionToUnlock { get; }

        internal Act(CampaignActModel model, ActNode[][] nodes, int actCode, string fractionCode,
            IGameDataManager gameDataManager, bool isPassed = false) : this(isPassed, actCode, model, gameDataManager)
        {
            // Nodes must be set before PrepareView, because PrepareView reads Nodes.Length to find
            // the last row.
            Nodes = nodes;
            PrepareView(nodes, model.BiomeCode, model.Description, fractionCode, gameDataManager);
        }

        internal Act(ActSaveModelv6 actSaveModel, CampaignActModel campaignModelCampaignAct, string fractionCode,
            string subFractionCode, int actCode, IGameDataManager gameDataManager, CampaignService campaignService,
            IStoryProgressService storyProgressService, CampaignMessenger campaignMessenger) : this(actSaveModel.IsPassed, actCode,
            campaignModelCampaignAct, gameDataManager)
        {
            // Keeps the saved row and column layout. ActCode is already set by the chained
            // constructor, so it can be passed to each node.
            Nodes = new ActNode[actSaveModel.Nodes.Length][];
            for (var i = 0; i < actSaveModel.Nodes.Length; i++)
            {
                var nodesSaveModels = actSaveModel.Nodes[i];
                var nodesLength = nodesSaveModels.Length;
                Nodes[i] = new ActNode[nodesLength];
                for (var j = 0; j < nodesLength; j++)
                {
                    var node = new ActNode(nodesSaveModels[j], fractionCode, subFractionCode, i, gameDataManager,
                        campaignService, storyProgressService, campaignMessenger, ActCode);
                    Nodes[i][j] = node;
                }
            }

            PrepareView(Nodes, campaignModelCampaignAct.BiomeCode, campaignModelCampaignAct.Description, fractionCode,
                gameDataManager);
        }

        private Act(bool isPassed, int actCode, CampaignActModel campaignActModel, IGameDataManager gameDataManager)
        {
            IsPassed = isPassed;
            ActCode = actCode;
            // Indexes the game data acts by code, so actCode must exist there. Perks and the four
            // reward increment tables come from that entry, not from the campaign model.
            var act = gameDataManager.Acts[actCode];
            Perks = act.Perks;
            RewardTiersIncrement = act.RewardTiersIncrement;
            RewardRareTypesIncrement = act.RewardRareTypesIncrement;
            RewardCardSuperTypesIncrement = act.RewardCardSuperTypesIncrement;
            RewardOrxRareTypesIncrement = act.RewardOrxRareTypesIncrement;
            FactionToUnlock = campaignActModel.FactionToUnlock;
        }

        public void Finish()
        {
            var isFinalNodePassed = false;
            // The act counts as finished if at least one node in the last row is Passed. For a
            // last row of states Available, Passed, the loop stops at the second node. Last()
            // throws if Nodes has no rows.
            foreach (var node in Nodes.Last())
            {
                if (node.State != ActNodeState.Passed) continue;
                
                isFinalNodePassed = true;
                break;
            }

            if (!isFinalNodePassed)
                throw new ApplicationException($"Campaign: Unable to FINISH act. Finish some final node before!");

            IsPassed = true;
        }

        private void PrepareView(ActNode[][] actNodes, BiomeCode biomeCode, string description, string fractionCode,
            IGameDataManager gameDataManager)
        {
            // The boss comes from the first node of the last row. If its mission has no boss
            // model, BackgroundTopImage and BossCode stay null.
            var lastNode = actNodes[Nodes.Length - 1][0];
            var bossModel = lastNode.Mission.BossModel;
            BackgroundTopImage = bossModel?.SelectMenuBackgroundImage;
            // The middle, transition and final images come from the biome entry, and the bottom
            // image from the fraction entry, so both codes must exist in game data.
            BackgroundMiddleImage = gameDataManager.Biomes[biomeCode].SelectMenuBackgroundImage;
            BackgroundBottomImage = gameDataManager.Fractions[fractionCode].SelectMenuBackgroundImage;
            TransitionImage = gameDataManager.Biomes[biomeCode].ActTransitionImage;
            FinalImage = gameDataManager.Biomes[biomeCode].FinalImage;
            Description = description;
            BossCode = bossModel?.Code;
        }
    }
}
