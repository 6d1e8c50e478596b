using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Services;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// The campaign screens through the host: every test starts the run it needs, after ending
    /// whatever run an earlier test left behind.
    /// </summary>
    public class CampaignTests
    {
        private static Campaign Campaign => CampaignScope.CampaignService.Campaign;

        private static void Run(string line) => GameFixture.Session.Execute(line);

        private static void StartRun(params string[] ascensions)
        {
            Run("campaign");
            if (Campaign != null)
            {
                Run("abandon");
            }

            Run("campaign start campaign_main medieval medieval_knights " + string.Join(" ", ascensions));
            // Only the first run with a faction starts without the crown shop.
            Run("crownshop close");
        }

        /// <summary>
        /// Activates stage.index of the active act, answering any question on the way with its
        /// last answer.
        /// </summary>
        private static void Enter(int stage, int index = 0)
        {
            Run($"activate {stage}.{index}");
            while (Campaign.ActiveNode?.Id != Campaign.ActiveAct.Nodes[stage][index].Id)
            {
                var question = Campaign.CurrentQuestion;
                Assert.False(question == null || question.IsPassed, "activation refused without a question");
                Run($"answer {question.Answers.Length - 1}");
                Run("activate retry");
            }
        }

        private static void AnswerOpenQuestion()
        {
            if (Campaign.CurrentQuestion is { IsPassed: false } question)
            {
                Run($"answer {question.Answers.Length - 1}");
            }
        }

        private static void PassActiveAct()
        {
            for (var stage = 0; stage < Campaign.ActiveAct.Nodes.Length; stage++)
            {
                Enter(stage);
                Run("finish");
                AnswerOpenQuestion();
            }
        }

        [Fact]
        public void StartedCampaignIsSavedAndLoadedAgain()
        {
            StartRun("ascension_1");
            var seed = Campaign.Seed;
            var cards = Campaign.Cards.Count;

            Run("campaign load");

            Assert.True(CampaignScope.ValidationSuccess);
            Assert.Equal(seed, Campaign.Seed);
            Assert.Equal("medieval_knights", Campaign.SubFractionCode);
            Assert.Equal(new[] { "ascension_1" }, Campaign.Ascensions);
            Assert.Equal(cards, Campaign.Cards.Count);
            Assert.Equal(0, Campaign.ActiveAct.ActCode);
        }

        [Fact]
        public void StartingASecondRunIsRefused()
        {
            StartRun();
            var seed = Campaign.Seed;

            Run("campaign start campaign_main medieval medieval_knights");

            Assert.Equal(seed, Campaign.Seed);
        }

        [Fact]
        public void TheMapIsWalkedNodeByNodeIntoTheNextAct()
        {
            StartRun();
            var crowns = Campaign.CrownsCount;

            PassActiveAct();
            Run("finish act");

            var firstAct = Campaign.Acts[0];
            Assert.True(firstAct.IsPassed);
            Assert.All(firstAct.Nodes.SelectMany(x => x), node => Assert.Equal(ActNodeState.Passed, node.State));
            Assert.Equal(new[] { ActNodeType.Mission, ActNodeType.Shop, ActNodeType.Reward, ActNodeType.Upgrade, ActNodeType.Mission },
                firstAct.Nodes.Select(x => x[0].Type));
            Assert.Equal(1, Campaign.ActiveAct.ActCode);
            Assert.Equal(30, Campaign.CampaignExperience);
            Assert.Equal(crowns + 2, Campaign.CrownsCount);
        }

        [Fact]
        public void ANodeWaitsForTheNodeBelowItAndItsNeighbour()
        {
            StartRun();
            Run("activate 1.0");
            Assert.Null(Campaign.ActiveNode);

            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            Enter(0, 1);
            Run("finish");
            AnswerOpenQuestion();

            Run("activate 0.0");
            Run("activate 1.0");
            Assert.Null(Campaign.ActiveNode);
            Assert.Equal(ActNodeState.Inactive, Campaign.ActiveAct.Nodes[0][0].State);
        }

        [Fact]
        public void QuestionAnswersRunTheirActions()
        {
            StartRun();
            Run("activate 0.0");
            var cards = Campaign.Cards.Count;
            Assert.Equal("question_start", Campaign.CurrentQuestion.Code);

            Run("answer 0");

            Assert.Equal(cards + 1, Campaign.Cards.Count);
            Assert.Contains(Campaign.Cards.Values, x => x.Code == "card_spell_gold");
            Run("activate retry");
            Run("finish");
            Assert.Equal("question_after_mission", Campaign.CurrentQuestion.Code);
            var corruption = Campaign.CorruptionValue;

            Run("answer 0");

            Assert.Equal(corruption + 10, Campaign.CorruptionValue);
            Assert.Single(Campaign.Rewards);
            Assert.Null(Campaign.CurrentQuestion);
        }

        [Fact]
        public void BuyingInTheShopAddsTheCardForCorruption()
        {
            StartRun();
            Enter(0);
            Run("finish");
            AnswerOpenQuestion();
            Enter(1);
            var cards = Campaign.Cards.Count;
            var corruption = Campaign.CorruptionValue;
            var product = CampaignScope.ShopService.GetActiveShop().Products.Values.First();

            Run("buy 0");

            Assert.True(product.IsSold);
            Assert.Equal(cards + 1, Campaign.Cards.Count);
            Assert.Equal(corruption + product.Price, Campaign.CorruptionValue);
            Assert.True(product.Price > 0);
        }

        [Fact]
        public void TheUnlockableShopUpgradesThePickedCardWhenItsNodeFinishes()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            for (var stage = 0; stage < 3; stage++)
            {
                Enter(stage);
                Run("finish");
                AnswerOpenQuestion();
            }

            Enter(3);
            var shop = UnlockableShopService.Instance.Shop;
            Assert.Equal(Campaign.ActiveNode.Id, shop.Id);
            var upgrade = shop.Products.Values.Single(x => x.Reward.RewardTypeCode == Orx.Core.GameData.Enums.RewardTypeCode.UpgradeCard);
            var index = shop.Products.Values.ToList().IndexOf(upgrade);

            Run($"buy {index}");
            Run($"pick {index} card_spell_gold");
            Run("finish");

            Assert.False(upgrade.IsLocked);
            Assert.True(upgrade.IsFinished);
            Assert.Equal("card_spell_gold_tier_2", upgrade.FinishedCard.Code);
            Assert.Null(UnlockableShopService.Instance);
        }

        [Fact]
        public void AbandoningEndsTheRunAndGivesTheResult()
        {
            StartRun();
            var before = GlobalScope.FractionService.GetFractionExperienceCount("medieval");
            Enter(0);
            Run("finish");
            AnswerOpenQuestion();

            var result = CampaignScope.CampaignService.AbandonRun();

            Assert.False(result.IsWin);
            Assert.Equal(before, result.StartExp);
            Assert.Equal(GlobalScope.FractionService.GetFractionExperienceCount("medieval"), result.EndExp);
            // One mission's 10 experience, up to the 30 of the one sealed card's level.
            Assert.Equal(System.Math.Min(before + 10, 30), result.EndExp);
            Assert.Null(Campaign);
            Run("campaign load");
            Assert.Null(Campaign);
        }

        [Fact]
        public void TheRunIsWonOnlyAfterTheLastActsFinalNode()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            Assert.Null(CampaignScope.CampaignService.TryFinishCampaign());

            PassActiveAct();
            var result = CampaignScope.CampaignService.TryFinishCampaign();

            Assert.True(result.IsWin);
            Assert.NotNull(result.CampaignResultBossCode);
            Assert.Null(Campaign);
        }
    }
}
