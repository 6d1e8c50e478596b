using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Services;

namespace Orx.Host
{
    /// <summary>
    /// The commands of the campaign screens: start and reload a run, the act map, questions, the
    /// shops between missions and the end of the run.
    /// </summary>
    public partial class HostSession
    {
        partial void RegisterCampaignCommands()
        {
            _commands["campaign"] = args => Guarded(args, () => CampaignCommand(args));
            _commands["nodes"] = args => Guarded(args, PrintNodes);
            _commands["activate"] = args => Guarded(args, () => Activate(args[1] == "retry" ? null : NodeId(args[1])));
            _commands["finish"] = args => Guarded(args, () => Finish(args.Length > 1 && args[1] == "act"));
            _commands["question"] = args => Guarded(args, PrintQuestion);
            _commands["answer"] = args => Guarded(args, () => Answer(int.Parse(args[1])));
            _commands["crownshop"] = args => Guarded(args, () => CrownShop(args.Length > 1 && args[1] == "close"));
            _commands["shop"] = args => Guarded(args, PrintShop);
            _commands["buy"] = args => Guarded(args, () => Buy(int.Parse(args[1])));
            _commands["pick"] = args => Guarded(args, () => Pick(int.Parse(args[1]), args[2]));
            _commands["win"] = args => Guarded(args, TryWin);
            _commands["abandon"] = args => Guarded(args, () => PrintResult(CampaignService.AbandonRun()));
        }

        private static CampaignService CampaignService => CampaignScope.CampaignService;

        private static Campaign Campaign => CampaignScope.CampaignService?.Campaign;

        /// <summary>
        /// The game's screens show a refused step as a message; so does the host.
        /// </summary>
        private void Guarded(string[] args, Action action)
        {
            if (!CampaignScope.IsActive && args[0] != "campaign")
            {
                _output.WriteLine($"{args[0]}: no campaign scope; try campaign start or campaign load");
                return;
            }

            try
            {
                action();
            }
            catch (ApplicationException e)
            {
                _output.WriteLine($"{args[0]}: {e.Message}");
            }
        }

        private void CampaignCommand(string[] args)
        {
            switch (args.Length > 1 ? args[1] : "")
            {
                case "start":
                    CampaignScope.Start();
                    CampaignService.StartCampaign(args[2], args[3], args[4], args.Skip(5).ToList());
                    PrintCampaign();
                    break;
                case "load":
                    // A new scope reads the campaign from the save, as after a restart of the game.
                    CampaignScope.End();
                    CampaignScope.Start();
                    _output.WriteLine($"save valid {CampaignScope.ValidationSuccess}");
                    PrintCampaign();
                    break;
                default:
                    if (!CampaignScope.IsActive)
                    {
                        CampaignScope.Start();
                    }

                    PrintCampaign();
                    break;
            }
        }

        private void PrintCampaign()
        {
            var campaign = Campaign;
            if (campaign == null)
            {
                _output.WriteLine("no campaign");
                return;
            }

            _output.WriteLine($"campaign {campaign.CampaignCode}, faction {campaign.FractionCode}/{campaign.SubFractionCode}, " +
                              $"ascensions [{string.Join(", ", campaign.Ascensions)}], seed {campaign.Seed}");
            _output.WriteLine($"act {campaign.ActiveAct?.ActCode.ToString() ?? "-"} of {campaign.Acts.Length}, cards {campaign.Cards.Count}, " +
                              $"artifacts [{string.Join(", ", campaign.Artifacts)}], crowns {campaign.CrownsCount}, " +
                              $"corruption {campaign.CorruptionValue}/{campaign.MaxCorruptionValue}, experience {campaign.CampaignExperience}");
            if (CampaignService.CrownShop != null)
            {
                _output.WriteLine("crown shop open (crownshop close to go on)");
            }
        }

        private void PrintNodes()
        {
            var campaign = Campaign;
            if (campaign?.ActiveAct == null)
            {
                _output.WriteLine("no active act");
                return;
            }

            var nodes = campaign.ActiveAct.Nodes;
            for (var stage = 0; stage < nodes.Length; stage++)
            {
                foreach (var node in nodes[stage])
                {
                    var below = node.BottomNodeIds == null ? "" : $" after [{string.Join(", ", node.BottomNodeIds)}]";
                    var open = node.State == ActNodeState.Inactive && campaign.CanActivateNode(node) ? " (can activate)" : "";
                    _output.WriteLine($"{stage}.{Array.IndexOf(nodes[stage], node)}: node {node.Id} {node.Type} {node.NodeCode} {node.State}{below}{open}");
                }
            }
        }

        /// <summary>
        /// A node id as nodes prints it, or stage.index on the active act's map (1.0).
        /// </summary>
        private static int? NodeId(string text)
        {
            var parts = text.Split('.');
            return parts.Length == 2
                ? Campaign.ActiveAct.Nodes[int.Parse(parts[0])][int.Parse(parts[1])].Id
                : int.Parse(text);
        }

        private void Activate(int? nodeId)
        {
            // The map screen offers only the nodes it shows.
            if (nodeId.HasValue && !Campaign.Acts.SelectMany(x => x.Nodes).SelectMany(x => x).Any(x => x.Id == nodeId))
            {
                _output.WriteLine($"no node {nodeId}");
                return;
            }

            var activated = CampaignService.TryActivateNode(nodeId);
            var campaign = Campaign;
            _output.WriteLine(activated
                ? $"activated node {campaign.ActiveNode.Id} {campaign.ActiveNode.Type} {campaign.ActiveNode.NodeCode}"
                : $"not activated; pending node {campaign.LastTryNodeActivateId?.ToString() ?? "-"}");
            if (campaign.CurrentQuestion != null && !campaign.CurrentQuestion.IsPassed)
            {
                PrintQuestion();
            }
        }

        private void Finish(bool act)
        {
            var campaign = Campaign;
            if (act)
            {
                var finishedAct = campaign.ActiveAct?.ActCode;
                CampaignService.FinishActiveAct();
                _output.WriteLine($"finished act {finishedAct}; active act {campaign.ActiveAct?.ActCode.ToString() ?? "-"}");
                PrintCampaign();
                return;
            }

            var node = campaign.ActiveNode;
            var result = CampaignService.FinishActiveNode();
            _output.WriteLine($"finished node {node?.Id} {node?.Type}; corruption {result.CorruptionBeforeAddingIncrement} + {result.CorruptionIncrement}, " +
                              $"crowns {campaign.CrownsCount}, experience {campaign.CampaignExperience}, rewards {campaign.Rewards.Count}");
            if (campaign.CurrentQuestion != null && !campaign.CurrentQuestion.IsPassed)
            {
                PrintQuestion();
            }
        }

        private void PrintQuestion()
        {
            var question = Campaign?.CurrentQuestion;
            if (question == null || question.IsPassed)
            {
                _output.WriteLine("no open question");
                return;
            }

            _output.WriteLine($"question {question.Code}:");
            for (var i = 0; i < question.Answers.Length; i++)
            {
                _output.WriteLine($"  {i}: {question.Answers[i].Title}");
            }
        }

        private void Answer(int index)
        {
            var campaign = Campaign;
            var question = campaign?.CurrentQuestion;
            if (question == null || question.IsPassed)
            {
                _output.WriteLine("no open question");
                return;
            }

            var cards = campaign.Cards.Count;
            question.FinishQuestion(index);
            _output.WriteLine($"answered {question.Code} with {index}; cards {cards} -> {campaign.Cards.Count}, " +
                              $"crowns {campaign.CrownsCount}, corruption {campaign.CorruptionValue}, rewards {campaign.Rewards.Count}, " +
                              $"next mission perks [{string.Join(", ", campaign.NextMissionPerks)}], weather {campaign.NextOneMissionWeather ?? "-"}");
        }

        private void CrownShop(bool close)
        {
            if (CampaignService.CrownShop == null)
            {
                _output.WriteLine("no crown shop");
                return;
            }

            if (close)
            {
                CampaignService.CrownShopClosedByUser();
                _output.WriteLine("crown shop closed");
                return;
            }

            _output.WriteLine("crown shop open");
        }

        /// <summary>
        /// The products of the active shop node, in the order buy counts them.
        /// </summary>
        private List<(Guid Id, string Text)> ShopProducts()
        {
            var node = Campaign.ActiveNode;
            if (node?.Type == ActNodeType.Shop)
            {
                return CampaignScope.ShopService.GetActiveShop().Products.Values
                    .Select(x => (x.Id, $"{x.CardModel.Code} for {x.Price} corruption{(x.IsSold ? ", sold" : "")}"))
                    .ToList();
            }

            if (node?.Type == ActNodeType.UnlockableShop)
            {
                return UnlockableShopService.Instance.Shop.Products.Values
                    .Select(x => (x.Id, $"{x.Reward.RewardTypeCode} for {x.Price} corruption, needs {x.CorruptionRequirement}" +
                                        $"{(x.IsLocked ? ", locked" : ", unlocked")}{(x.IsAvailable ? "" : ", not available")}"))
                    .ToList();
            }

            return null;
        }

        private void PrintShop()
        {
            var products = ShopProducts();
            if (products == null)
            {
                _output.WriteLine("the active node is no shop");
                return;
            }

            _output.WriteLine($"shop of node {Campaign.ActiveNode.Id} {Campaign.ActiveNode.Type}, corruption {Campaign.CorruptionValue}:");
            for (var i = 0; i < products.Count; i++)
            {
                _output.WriteLine($"  {i}: {products[i].Text}");
            }
        }

        private void Buy(int index)
        {
            var products = ShopProducts();
            if (products == null)
            {
                _output.WriteLine("the active node is no shop");
                return;
            }

            var campaign = Campaign;
            var node = campaign.ActiveNode;
            var cards = campaign.Cards.Count;
            if (node.Type == ActNodeType.Shop)
            {
                CampaignScope.ShopService.Buy(products[index].Id);
            }
            else
            {
                UnlockableShopService.Instance.Buy(products[index].Id);
            }

            _output.WriteLine($"bought {products[index].Text}; cards {cards} -> {campaign.Cards.Count}, corruption {campaign.CorruptionValue}");
            var after = campaign.ActiveNode == node ? ShopProducts() : null;
            _output.WriteLine(after == null ? "shop node finished" : $"now: {after[index].Text}");
        }

        /// <summary>
        /// Chooses the card an unlockable shop product works on; the node's finish applies it.
        /// </summary>
        private void Pick(int index, string cardCode)
        {
            if (Campaign.ActiveNode?.Type != ActNodeType.UnlockableShop)
            {
                _output.WriteLine("the active node is no unlockable shop");
                return;
            }

            var product = UnlockableShopService.Instance.Shop.Products.Values.ElementAt(index);
            var deckCard = product.Reward.RewardTypeCode == Orx.Core.GameData.Enums.RewardTypeCode.AddCard
                ? null
                : Campaign.Cards.Values.FirstOrDefault(x => x.Code == cardCode);
            UnlockableShopService.Instance.CardOnProductSelected(product.Id, cardCode, deckCard?.Id);
            _output.WriteLine($"picked {cardCode}{(deckCard == null ? "" : " " + deckCard.Id)} for {product.Reward.RewardTypeCode}");
        }

        private void TryWin()
        {
            var result = CampaignService.TryFinishCampaign();
            if (result == null)
            {
                _output.WriteLine("the run cannot end yet");
                return;
            }

            PrintResult(result);
        }

        private void PrintResult(CampaignResult result)
        {
            _output.WriteLine($"run over: win {result.IsWin}, faction {result.FractionCode}, experience " +
                              $"{result.StartExp} -> {result.EndExp}, boss {result.CampaignResultBossCode ?? "-"}, score {result.Score}, " +
                              $"unsealed [{string.Join(", ", result.UnsealedCardsDuringCampaign)}]");
        }
    }
}
