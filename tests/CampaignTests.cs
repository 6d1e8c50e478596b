/*
 * Drives a campaign run through the text commands of the shared host session and reads the outcome
 * from CampaignScope and GlobalScope. The tests cover starting, saving and loading a run, walking
 * act nodes, answering questions, the shops and the crown shop, rewards, and abandoning or
 * winning. Every test begins with StartRun, which leaves any mission, scope or run from earlier
 * and starts campaign_main with the medieval knights. Enter activates a node, answering questions
 * until the activation succeeds. PassActiveAct uses Enter to enter, finish and answer the first
 * node of each stage in turn, and most tests then send finish act and crownshop close to reach the
 * next act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;
using Xunit;

namespace Orx.Core.Tests
{
    /// <summary>
    /// The campaign screens through the host: every test starts the run it needs, after ending
    /// whatever run an earlier test left behind.
    /// </summary>
    public class CampaignTests
    {
        /// <summary>
        /// Read afresh from CampaignScope on each use, so it is null once a run is abandoned or
        /// won, and shows the loaded run after campaign load.
        /// </summary>
        private static Campaign Campaign => CampaignScope.CampaignService.Campaign;

        /// <summary>
        /// Sends one command line to the shared session; every test in this class works through
        /// that one session and the run it holds.
        /// </summary>
        private static void Run(string line) => GameFixture.Session.Execute(line);

        private static void StartRun(params string[] ascensions)
        {
            // A mission or a scope left by an earlier test is left first: the map's steps wait for
            // the mission screen, and a later test may have restarted the global scope.
            GameFixture.Session.EndMission();
            CampaignScope.End();
            // Any run the campaign command finds is abandoned, since a start over an open run is
            // refused, as StartingASecondRunIsRefused shows.
            Run("campaign");
            if (Campaign != null)
            {
                Run("abandon");
            }

            // Ascension codes follow the faction and subfaction, separated by spaces; with none
            // given, the line ends in a space.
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
            // Loops until the requested node is active. Each failed try must come with an unpassed
            // question, so a refusal for any other reason fails the assert instead of looping
            // forever.
            while (Campaign.ActiveNode?.Id != Campaign.ActiveAct.Nodes[stage][index].Id)
            {
                var question = Campaign.CurrentQuestion;
                Assert.False(question == null || question.IsPassed, "activation refused without a question");
                // The last answer is picked, e.g. answer 2 when there are three, and then the
                // activation is retried.
                Run($"answer {question.Answers.Length - 1}");
                Run("activate retry");
            }
        }

        private static void AnswerOpenQuestion()
        {
            // Does nothing when no question is open or the open one is already passed, so it can
            // safely follow any finish.
            if (Campaign.CurrentQuestion is { IsPassed: false } question)
            {
                Run($"answer {question.Answers.Length - 1}");
            }
        }

        private static void PassActiveAct()
        {
            // Only the first node of each stage, index 0, is walked; the stage count is read from
            // the active act on each pass.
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
            StartRun("ascension_2");
            // Seed and card count are noted before the load, so the loaded run can be matched
            // against them.
            var seed = Campaign.Seed;
            var cards = Campaign.Cards.Count;

            Run("campaign load");

            Assert.NotNull(Campaign);
            Assert.True(CampaignScope.ValidationSuccess);
            Assert.Equal(seed, Campaign.Seed);
            Assert.Equal("medieval_knights", Campaign.SubFractionCode);
            Assert.Equal(new[] { "ascension_2" }, Campaign.Ascensions);
            Assert.Equal(cards, Campaign.Cards.Count);
            Assert.Equal(0, Campaign.ActiveAct.ActCode);
        }

        [Fact]
        public void StartingASecondRunIsRefused()
        {
            StartRun();
            var seed = Campaign.Seed;

            Run("campaign start campaign_main medieval medieval_knights");

            // The second start leaves the first run in place, which shows as its seed staying the
            // same.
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
            // Every node of the first act counts as passed, not only the first node of each stage
            // that PassActiveAct walked.
            Assert.All(firstAct.Nodes.SelectMany(x => x), node => Assert.Equal(ActNodeState.Passed, node.State));
            // The first nodes of the five stages have these types in order, which later tests rely
            // on when they enter stages by number.
            Assert.Equal(new[] { ActNodeType.Mission, ActNodeType.Shop, ActNodeType.Reward, ActNodeType.Upgrade, ActNodeType.Mission },
                firstAct.Nodes.Select(x => x[0].Type));
            Assert.Equal(1, Campaign.ActiveAct.ActCode);
            Assert.Equal(30, Campaign.CampaignExperience);
            // Passing the act brings two crowns.
            Assert.Equal(crowns + 2, Campaign.CrownsCount);
        }

        [Fact]
        public void ANodeWaitsForTheNodeBelowItAndItsNeighbour()
        {
            StartRun();
            // Stage 1 cannot be entered before stage 0 is passed, so no node becomes active.
            Run("activate 1.0");
            Assert.Null(Campaign.ActiveNode);

            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            // In the second act the neighbour 0.1 is passed instead of 0.0.
            Enter(0, 1);
            Run("finish");
            AnswerOpenQuestion();

            // With 0.1 passed, 0.0 can no longer be activated and stays Inactive, and 1.0 is still
            // refused.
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
            // Activating the first node opens the start question before the node becomes active.
            Assert.Equal("question_start", Campaign.CurrentQuestion.Code);

            Run("answer 0");

            Assert.Equal(cards + 1, Campaign.Cards.Count);
            Assert.Contains(Campaign.Cards.Values, x => x.Code == "card_spell_gold");
            // The retry activates the node now that the question has been answered.
            Run("activate retry");
            Run("finish");
            Assert.Equal("question_after_mission", Campaign.CurrentQuestion.Code);
            var corruption = Campaign.CorruptionValue;

            // Answer 0 after the mission costs 10 corruption and leaves one reward waiting.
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
            // Stage 1 of the first act is the shop, going by the node types checked in the walk
            // test.
            Enter(1);
            var cards = Campaign.Cards.Count;
            var corruption = Campaign.CorruptionValue;
            var product = CampaignScope.ShopService.GetActiveShop().Products.Values.First();

            Run("buy 0");

            Assert.True(product.IsSold);
            Assert.Equal(cards + 1, Campaign.Cards.Count);
            // Buying raises corruption by the product's price; the check that the price is
            // positive keeps this from passing on a free product.
            Assert.Equal(corruption + product.Price, Campaign.CorruptionValue);
            Assert.True(product.Price > 0);
        }

        [Fact]
        public void TheUnlockableShopUpgradesAndRemovesThePickedCardsWhenItsNodeFinishes()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            // Stages 0 to 2 of the second act are passed so that stage 3 can be entered.
            for (var stage = 0; stage < 3; stage++)
            {
                Enter(stage);
                Run("finish");
                AnswerOpenQuestion();
            }

            // The upgrade is offered from 20 corruption on.
            CampaignScope.CampaignService.PayCorruption(System.Math.Max(0, 20 - Campaign.CorruptionValue));
            Enter(3);
            var shop = UnlockableShopService.Instance.Shop;
            Assert.Equal(Campaign.ActiveNode.Id, shop.Id);
            // The unlockable shop must hold exactly one product that upgrades a card; the one that
            // removes a card is found the same way below.
            var upgrade = shop.Products.Values.Single(x => x.Reward.RewardTypeCode == Orx.Core.GameData.Enums.RewardTypeCode.UpgradeCard);
            var index = shop.Products.Values.ToList().IndexOf(upgrade);

            Run($"buy {index}");
            // Each pick names a product by its index in the shop's product list, followed by the
            // card code to change.
            Run($"pick {index} card_spell_gold");
            var remove = shop.Products.Values.Single(x => x.Reward.RewardTypeCode == RewardTypeCode.RemoveCard);
            Run($"pick {shop.Products.Values.ToList().IndexOf(remove)} tile_field_plain");
            var cards = Campaign.Cards.Count;
            // Finishing the node applies both picks, and afterwards the unlockable shop service
            // instance is cleared.
            Run("finish");

            Assert.False(upgrade.IsLocked);
            Assert.True(upgrade.IsFinished);
            Assert.Equal("card_spell_gold_tier_2", upgrade.FinishedCard.Code);
            Assert.Equal("tile_field_plain", remove.FinishedCard.Code);
            Assert.Equal(cards - 1, Campaign.Cards.Count);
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

            // Called on the service rather than through a command, so that its result can be read.
            var result = CampaignScope.CampaignService.AbandonRun();

            Assert.False(result.IsWin);
            Assert.Equal(before, result.StartExp);
            Assert.Equal(GlobalScope.FractionService.GetFractionExperienceCount("medieval"), result.EndExp);
            // One mission's 10 experience, up to the experience of the faction's top level (one
            // level per sealed card); other tests' runs leave the faction's experience behind.
            var fractions = GlobalScope.FractionService;
            // E.g. with 95 before and a top of 100, the end is 100, not 105.
            var top = fractions.GetExperienceCountForLevel(fractions.GetFractionMaxLevel("medieval"));
            Assert.Equal(System.Math.Min(before + 10, top), result.EndExp);
            Assert.Null(Campaign);
            Run("campaign load");
            Assert.Null(Campaign);
        }

        [Fact]
        public void AnAbandonedRunTakesTheCrownShopItLeftOpen()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            // Finishing the first act opens the crown shop.
            Assert.NotNull(CampaignScope.CampaignService.CrownShop);

            Run("abandon");

            Assert.Null(CampaignScope.CampaignService.CrownShop);
            // The abandon clears both the open crown shop and its saved model.
            Assert.Null(GlobalScope.LocalStorage.Load<CrownShopSaveModel>(SaveModelCode.CrownShopSaveModel));
        }

        [Fact]
        public void TheRunIsWonOnlyAfterTheLastActsFinalNode()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            Run("crownshop close");
            // There is no win after the first act; the second PassActiveAct clears the run's last
            // act without a finish act.
            Assert.Null(CampaignScope.CampaignService.TryFinishCampaign());

            PassActiveAct();
            var result = CampaignScope.CampaignService.TryFinishCampaign();

            Assert.True(result.IsWin);
            Assert.NotNull(result.CampaignResultBossCode);
            Assert.Null(Campaign);
        }

        /// <summary>
        /// First throws when the deck holds no card with that code, which fails the test.
        /// </summary>
        private static CampaignCard Card(string code) => Campaign.Cards.Values.First(x => x.Code == code);

        [Fact]
        public void RewardsBetweenMissionsDuplicateRemoveUpgradeAndEnchantDeckCards()
        {
            StartRun();
            // Answers the start question first, which adds card_spell_gold to the deck.
            Run("answer 0");
            var barracks = Card("card_barracks");
            var plain = Card("tile_field_plain");
            var gold = Card("card_spell_gold");
            var tower = Card("card_tower_archer");
            var cards = Campaign.Cards.Count;
            foreach (var kind in new[] { "duplicate", "remove", "upgrade", "enchant" })
            {
                // The rewards take indexes 0 to 3 in this order: duplicate, remove, upgrade and
                // enchant.
                Run($"reward add reward_{kind}_card");
            }

            Run($"reward 0 {barracks.Id}");
            Run($"reward 1 {plain.Id}");
            Run($"reward 2 {gold.Id}");
            Run($"reward 3 {tower.Id} MakeFavourite");

            // The duplicate adds one card and the removal takes one away, so the count is back
            // where it started.
            Assert.Equal(cards, Campaign.Cards.Count);
            Assert.Equal(2, Campaign.Cards.Values.Count(x => x.Code == "card_barracks"));
            Assert.DoesNotContain(plain.Id, Campaign.Cards.Keys);
            Assert.Equal("card_spell_gold_tier_2", Campaign.Cards[gold.Id].Code);
            Assert.Equal(EnchantCode.MakeFavourite, Campaign.Cards[tower.Id].EnchantCode);
            // The reward screen closed once all were taken; the save holds the changed deck.
            Assert.Empty(Campaign.Rewards);
            Run("campaign load");
            Assert.Equal("card_spell_gold_tier_2", Campaign.Cards[gold.Id].Code);
            Assert.Equal(EnchantCode.MakeFavourite, Campaign.Cards[tower.Id].EnchantCode);
        }

        [Fact]
        public void TheRewardUpgradeAndEnchantNodesChangeThePickedCard()
        {
            StartRun();
            Enter(0);
            Run("finish");
            AnswerOpenQuestion();
            Enter(1);
            Run("finish");
            Enter(2);
            // Stage 2 of the first act is the reward node, and its offered cards are compared by
            // code.
            var offered = RewardNodeService.Instance.RewardNode.CardsToSelect.Select(x => x.CardCode);
            Assert.Contains("card_spell_gold", offered);
            // The reward node takes a card code, while the upgrade node below takes a deck card
            // id.
            Run("take card_spell_gold");
            var gold = Card("card_spell_gold");
            Enter(3);
            Assert.Contains(CampaignScope.CampaignService.UpgradeNode.CardsToSelect, x => x.CampaignCardId == gold.Id);
            Run($"take {gold.Id}");
            Assert.Equal("card_spell_gold_tier_2", Campaign.Cards[gold.Id].Code);
            Assert.Equal(ActNodeState.Passed, Campaign.ActiveAct.Nodes[3][0].State);

            Enter(4);
            Run("finish");
            AnswerOpenQuestion();
            Run("finish act");
            Run("crownshop close");
            for (var stage = 0; stage < 2; stage++)
            {
                Enter(stage);
                Run("finish");
                AnswerOpenQuestion();
            }

            // Stage 2 of the second act is an enchant node, which takes the card id and the
            // enchant name.
            Enter(2);
            Assert.Equal(ActNodeType.Enchant, Campaign.ActiveNode.Type);
            Run($"take {gold.Id} AddUsages");

            Assert.Equal(EnchantCode.AddUsages, Campaign.Cards[gold.Id].EnchantCode);
            Assert.Equal(ActNodeState.Passed, Campaign.ActiveAct.Nodes[2][0].State);
        }

        [Fact]
        public void TheCrownShopOfANewActSellsRemovesAndChangesCorruptionForCrowns()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            var shop = CampaignScope.CampaignService.CrownShop;
            Assert.Equal(2, Campaign.CrownsCount);
            // The offers are drawn at random and a rare one costs 2: one crown more leaves one for
            // the removal whichever offer is the cheapest.
            Campaign.AddCrowns(1);
            // The cheapest offer is bought, so with the extra crown at least one crown is left for
            // the removal.
            var offer = shop.OfferedCards.OrderBy(x => x.CrownPrice).First();
            var index = shop.OfferedCards.ToList().IndexOf(offer);
            var crowns = Campaign.CrownsCount;
            var cards = Campaign.Cards.Count;

            Run($"crownshop buy {index}");
            Assert.True(offer.IsSold);
            Assert.Equal(crowns - offer.CrownPrice, Campaign.CrownsCount);
            Assert.Equal(cards + 1, Campaign.Cards.Count);
            var corruption = Campaign.CorruptionValue;
            // The first corruption change costs no crowns, and after it the change is no longer
            // free.
            Run("crownshop corruption 5");
            Assert.Equal(corruption + 5, Campaign.CorruptionValue);
            Assert.Equal(crowns - offer.CrownPrice, Campaign.CrownsCount);
            Assert.False(shop.ChangeCorruptionIsFree);
            var road = Card("tile_field_road");
            Run($"crownshop remove {road.Id}");
            Assert.DoesNotContain(road.Id, Campaign.Cards.Keys);
            // The removal costs one crown.
            Assert.Equal(crowns - offer.CrownPrice - 1, Campaign.CrownsCount);

            // No node can be activated while the crown shop is open.
            Run("activate 0.0");
            Assert.Null(Campaign.ActiveNode);
            Run("crownshop close");
            Assert.Null(CampaignScope.CampaignService.CrownShop);
            Run("activate 0.0");
            // After the shop closes, the activation gives either an active node or an open
            // question.
            Assert.NotNull(Campaign.ActiveNode ?? (object)Campaign.CurrentQuestion);
        }

        [Fact]
        public void ADeckRewardRefusesACardOutsideTheDeckAndAnEnchantedCardTakesNoSecondEnchant()
        {
            StartRun();
            var tower = Card("card_tower_archer");
            Run("reward add reward_remove_card");
            Run("reward add reward_enchant_card");
            Run("reward add reward_enchant_card");
            var remove = Campaign.Rewards[0];

            // A removal for a card id that is not in the deck throws ApplicationException and
            // leaves the reward unreceived.
            Assert.Throws<ApplicationException>(() => remove.GetReward("card_tower_archer", Guid.NewGuid()));
            // The first enchant takes effect; the second one on the same card is refused and the
            // first enchant stays.
            Run($"reward 1 {tower.Id} MakeFavourite");
            Run($"reward 2 {tower.Id} AddUsages");

            Assert.False(remove.IsReceived);
            Assert.False(Campaign.Rewards[2].IsReceived);
            Assert.Equal(EnchantCode.MakeFavourite, tower.EnchantCode);
            // All three rewards stay listed, so the reward screen stays open while any reward is
            // not yet received.
            Assert.Equal(3, Campaign.Rewards.Count);
        }

        [Fact]
        public void SkippingARewardCostsItsCorruptionPrice()
        {
            StartRun();
            Run("reward add reward_mission");
            var corruption = Campaign.CorruptionValue;
            var cards = Campaign.Cards.Count;

            // Skipping the reward costs 5 corruption and adds no card.
            Run("reward 0 skip");

            Assert.Equal(corruption + 5, Campaign.CorruptionValue);
            Assert.Equal(cards, Campaign.Cards.Count);
            Assert.Empty(Campaign.Rewards);
        }

        [Fact]
        public void TheCrownShopSellsEachCardOnceAndOnlyForCrownsInHand()
        {
            StartRun();
            PassActiveAct();
            Run("finish act");
            var offers = CampaignScope.CampaignService.CrownShop.OfferedCards.ToList();
            Run("crownshop buy 0");
            // Crowns and cards are read after the first purchase, so the checks below see only the
            // refused buys.
            var crowns = Campaign.CrownsCount;
            var cards = Campaign.Cards.Count;

            // Buying the same offer a second time is refused.
            Assert.False(CampaignScope.CampaignService.TryBuyCardFromCrownShop(offers[0]));
            // Spending every crown leaves none, so the second offer is refused for lack of crowns.
            CampaignScope.CampaignService.Campaign.SpendCrowns(crowns);
            Assert.False(CampaignScope.CampaignService.TryBuyCardFromCrownShop(offers[1]));

            Assert.False(offers[1].IsSold);
            Assert.Equal(0, Campaign.CrownsCount);
            Assert.Equal(cards, Campaign.Cards.Count);
        }
    }
}
