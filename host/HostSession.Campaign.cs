/*
 * Drives a campaign run from text commands by calling the same campaign, shop and reward services
 * the game's screens use, and prints what each step changed. Every command goes through Guarded.
 * Guarded checks that a campaign scope and a campaign exist (except for campaign itself), refuses
 * map steps while a mission runs, and turns an ApplicationException into a printed message.
 * Campaign and CampaignService are read afresh from CampaignScope on each use, so a load or start
 * takes effect at once. Cards, products, offers and rewards are addressed by the index the
 * matching print command shows, so the print and act methods enumerate the same collections in the
 * same order. Deck-changing steps snapshot the deck first and print the difference afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;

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
            // Every command runs through Guarded, so a refused step prints a message instead of
            // acting; a bad argument, such as a word where int.Parse expects a number or a missing
            // args entry, throws an exception Guarded does not catch.
            _commands["campaign"] = args => Guarded(args, () => CampaignCommand(args));
            _commands["nodes"] = args => Guarded(args, PrintNodes);
            // activate retry passes a null id, which skips the node check in Activate and hands
            // null to TryActivateNode; any other text goes through NodeId, so both an id and a
            // stage.index such as 1.0 work.
            _commands["activate"] = args => Guarded(args, () => Activate(args[1] == "retry" ? null : NodeId(args[1])));
            // Only finish act ends the act; finish alone or with any other word finishes the
            // active node.
            _commands["finish"] = args => Guarded(args, () => Finish(args.Length > 1 && args[1] == "act"));
            _commands["question"] = args => Guarded(args, PrintQuestion);
            // answer takes the index question prints, pick a product index as shop prints it and a
            // card in the form its reward expects.
            _commands["answer"] = args => Guarded(args, () => Answer(int.Parse(args[1])));
            _commands["crownshop"] = args => Guarded(args, () => CrownShop(args));
            _commands["shop"] = args => Guarded(args, PrintShop);
            _commands["buy"] = args => Guarded(args, () => Buy(int.Parse(args[1])));
            _commands["pick"] = args => Guarded(args, () => Pick(int.Parse(args[1]), args[2]));
            _commands["win"] = args => Guarded(args, TryWin);
            _commands["abandon"] = args => Guarded(args, () => PrintResult(CampaignService.AbandonRun()));
            RegisterDeckCommands();
        }

        /// <summary>
        /// Both are looked up through CampaignScope on every read, never cached, so after campaign
        /// load the next command already sees the new scope's campaign; Campaign is null whenever
        /// the service is.
        /// </summary>
        private static CampaignService CampaignService => CampaignScope.CampaignService;

        private static Campaign Campaign => CampaignScope.CampaignService?.Campaign;

        /// <summary>
        /// The game's screens show a refused step as a message; so does the host.
        /// </summary>
        private void Guarded(string[] args, Action action)
        {
            // campaign is let through so it can open a scope and create or load a campaign; every
            // other command needs both first.
            if (!CampaignScope.IsActive && args[0] != "campaign")
            {
                _output.WriteLine($"{args[0]}: no campaign scope; try campaign start or campaign load");
                return;
            }

            if (Campaign == null && args[0] != "campaign")
            {
                _output.WriteLine($"{args[0]}: no campaign; try campaign start or campaign load");
                return;
            }

            // The map's steps are not on the mission screen.
            var mapStep = args[0] is "activate" or "finish" or "win" or "abandon" || args[0] == "campaign" && args.Length > 1;
            // The test groups as the is pattern or the campaign test: campaign alone is no map
            // step and still prints during a mission, while campaign start, load or any other
            // subcommand is refused, as are activate, finish, win and abandon.
            if (mapStep && IsMissionRunning)
            {
                _output.WriteLine($"{args[0]}: a mission is running; lose or end it first");
                return;
            }

            // Only ApplicationException and its subclasses become a printed line prefixed by the
            // command name; any other exception propagates to the caller of the command.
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
            // A missing subcommand maps to the empty string and lands in default.
            switch (args.Length > 1 ? args[1] : "")
            {
                // start takes the campaign, faction and subfaction codes in args[2] to args[4] and
                // any number of ascension codes after them; the chained conditional stops at the
                // first unknown name, e.g. a known campaign and faction with a foreign subfaction
                // S gives "subfaction S of F", and it is null only when every name is known, since
                // FirstOrDefault over no unknown ascensions gives null.
                case "start":
                    // The start screen offers only the campaigns, factions, subfactions and
                    // ascensions of the data, and only the unlocked ascensions.
                    var unknown = !GameDataManager.Campaigns.ContainsKey(args[2]) ? $"campaign {args[2]}"
                        : !GameDataManager.Fractions.TryGetValue(args[3], out var fraction) ? $"faction {args[3]}"
                        : fraction.SubFractions.All(x => x.Code != args[4]) ? $"subfaction {args[4]} of {args[3]}"
                        : args.Skip(5).Where(x => !GameDataManager.Ascensions.HasItem(x)).Select(x => $"ascension {x}").FirstOrDefault();
                    if (unknown != null)
                    {
                        _output.WriteLine($"campaign: no {unknown}");
                        return;
                    }

                    // Locked ascensions are checked only after all names are known, and every
                    // locked one is listed at once.
                    var locked = args.Skip(5).Where(GlobalScope.StoryProgressService.LockedAscensions.Contains).ToList();
                    if (locked.Count > 0)
                    {
                        _output.WriteLine($"campaign: ascension {string.Join(", ", locked)} is locked; its story part needs more progress points (status)");
                        return;
                    }

                    // A scope is started first so that StartCampaign runs on the service of that
                    // scope, and the new campaign is printed from it.
                    CampaignScope.Start();
                    CampaignService.StartCampaign(args[2], args[3], args[4], args.Skip(5).ToList());
                    PrintCampaign();
                    break;
                case "load":
                    // A new scope reads the campaign from the save, as after a restart of the game.
                    CampaignScope.End();
                    CampaignScope.Start();
                    // The new scope's ValidationSuccess is printed before the campaign, which
                    // shows "no campaign" if the scope holds none.
                    _output.WriteLine($"save valid {CampaignScope.ValidationSuccess}");
                    PrintCampaign();
                    break;
                default:
                    // Without a subcommand, or with an unknown one, an active scope is kept and
                    // only a missing one is started.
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
            // A campaign without an active act prints - for it; Acts.Length counts all acts of the
            // run.
            _output.WriteLine($"act {campaign.ActiveAct?.ActCode.ToString() ?? "-"} of {campaign.Acts.Length}, cards {campaign.Cards.Count}, " +
                              $"artifacts [{string.Join(", ", campaign.Artifacts)}], crowns {campaign.CrownsCount}, " +
                              $"corruption {campaign.CorruptionValue}/{campaign.MaxCorruptionValue}, experience {campaign.CampaignExperience}");
            // Campaign is non-null here, so the CampaignService it came from is too.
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
            // Nodes is a jagged array with one row per stage; each node's label stage.index is the
            // form NodeId parses back, e.g. 1.0 is the first node of stage 1.
            for (var stage = 0; stage < nodes.Length; stage++)
            {
                foreach (var node in nodes[stage])
                {
                    var below = node.BottomNodeIds == null ? "" : $" after [{string.Join(", ", node.BottomNodeIds)}]";
                    // The hint appears only for inactive nodes the campaign would let activate
                    // now.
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
            // Exactly one dot selects by position on the active act; any other text must be a
            // plain integer id, so 1.0.2 or a word throws FormatException from int.Parse, and a
            // position outside the map throws IndexOutOfRangeException.
            var parts = text.Split('.');
            return parts.Length == 2
                ? Campaign.ActiveAct.Nodes[int.Parse(parts[0])][int.Parse(parts[1])].Id
                : int.Parse(text);
        }

        /// <summary>
        /// A given id is checked against the nodes of every act, not only the active one, before
        /// TryActivateNode decides; the outcome is read back from the campaign, ActiveNode on
        /// success and LastTryNodeActivateId otherwise.
        /// </summary>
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
            // Activating a node can leave a question open; it is printed so its answers can be
            // picked with answer.
            if (campaign.CurrentQuestion != null && !campaign.CurrentQuestion.IsPassed)
            {
                PrintQuestion();
            }
        }

        private void Finish(bool act)
        {
            var campaign = Campaign;
            // On the last act finish act becomes win, e.g. with three acts, finish act while
            // Acts[2] is active calls TryWin instead of FinishActiveAct.
            if (act && campaign.ActiveAct == campaign.Acts.Last())
            {
                // The last act ends the run once its final node is passed.
                TryWin();
                return;
            }

            if (act)
            {
                // The act code is read before FinishActiveAct moves ActiveAct on, so the line
                // shows both the finished and the new act.
                var finishedAct = campaign.ActiveAct?.ActCode;
                CampaignService.FinishActiveAct();
                _output.WriteLine($"finished act {finishedAct}; active act {campaign.ActiveAct?.ActCode.ToString() ?? "-"}");
                PrintCampaign();
                return;
            }

            // The node is taken before FinishActiveNode runs, so the printed id is the node that
            // was active when finish ran.
            var node = campaign.ActiveNode;
            var result = CampaignService.FinishActiveNode();
            // Corruption shows as the value before the node plus the increment it added.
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
            // The printed index is the one Answer takes.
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

            // The index is checked here, so FinishQuestion only gets an index within Answers.
            if (index < 0 || index >= question.Answers.Length)
            {
                _output.WriteLine($"answer: no answer {index} of {question.Answers.Length}");
                return;
            }

            // The card count is taken before the answer so the line can show what the answer's
            // actions did to the deck.
            var cards = campaign.Cards.Count;
            question.FinishQuestion(index);
            _output.WriteLine($"answered {question.Code} with {index}; cards {cards} -> {campaign.Cards.Count}, " +
                              $"crowns {campaign.CrownsCount}, corruption {campaign.CorruptionValue}, rewards {campaign.Rewards.Count}, " +
                              $"next mission perks [{string.Join(", ", campaign.NextMissionPerks)}], weather {campaign.NextOneMissionWeather ?? "-"}");
        }

        /// <summary>
        /// The products of the active shop node, in the order buy counts them.
        /// </summary>
        private List<(Guid Id, string Text)> ShopProducts()
        {
            // Each shop kind builds its entries from its own service; the Guid lets Buy find the
            // product again, and the text is what shop and buy print.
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

            // Null tells callers that the active node, or a missing one, is no shop.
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

            if (index < 0 || index >= products.Count)
            {
                _output.WriteLine($"buy: no product {index} in a shop of {products.Count}");
                return;
            }

            // The shop screens offer only unsold products the campaign can pay.
            var campaign = Campaign;
            var node = campaign.ActiveNode;
            var cards = campaign.Cards.Count;
            // For the plain shop a sold product is refused first, then one whose price the
            // campaign cannot pay.
            if (node.Type == ActNodeType.Shop)
            {
                var product = CampaignScope.ShopService.GetActiveShop().Products[products[index].Id];
                var refusal = product.IsSold ? "it is sold" : !campaign.CanPay(product.Price) ? $"{product.Price} corruption cannot be paid" : null;
                if (refusal != null)
                {
                    _output.WriteLine($"buy: {products[index].Text}: {refusal}");
                    return;
                }

                CampaignScope.ShopService.Buy(product.Id);
            }
            else
            {
                var product = UnlockableShopService.Instance.Shop.Products[products[index].Id];
                // An unlockable product is bought to unlock it, so an unlocked one is refused
                // first, then an unavailable one, then one the campaign cannot pay.
                var refusal = !product.IsLocked ? "it is unlocked" : !product.IsAvailable ? "it is not available"
                    : !campaign.CanPay(product.Price) ? $"{product.Price} corruption cannot be paid" : null;
                if (refusal != null)
                {
                    _output.WriteLine($"buy: {products[index].Text}: {refusal}");
                    return;
                }

                UnlockableShopService.Instance.Buy(product.Id);
            }

            _output.WriteLine($"bought {products[index].Text}; cards {cards} -> {campaign.Cards.Count}, corruption {campaign.CorruptionValue}");
            // Buying can finish the shop node; only while the same node is still active is the
            // list read again and the bought entry reprinted at the same index, e.g. "now: X for 3
            // corruption, sold".
            var after = campaign.ActiveNode == node ? ShopProducts() : null;
            _output.WriteLine(after == null ? "shop node finished" : $"now: {after[index].Text}");
        }

        /// <summary>
        /// Chooses the card an unlockable shop product works on (an offered card, or a deck card
        /// as deck prints it); the node's finish applies it. The screen offers only the available
        /// products and the cards each can apply to.
        /// </summary>
        private void Pick(int index, string card)
        {
            if (Campaign.ActiveNode?.Type != ActNodeType.UnlockableShop)
            {
                _output.WriteLine("the active node is no unlockable shop");
                return;
            }

            var shop = UnlockableShopService.Instance;
            // ElementAtOrDefault walks the same Values that shop lists, so the index shown there
            // picks the same product; an index past the end gives null.
            var product = shop.Shop.Products.Values.ElementAtOrDefault(index);
            if (product == null || !product.IsAvailable)
            {
                _output.WriteLine(product == null ? $"pick: no product {index}" : $"pick: product {index} is not available");
                return;
            }

            var reward = product.Reward;
            // An enchant product computes its choices from its selected enchant and the products
            // already selected; other products offer their reward's CardsToSelect.
            var choices = product is EnchantUnlockableProduct enchant
                ? EnchantHelper.GetCardsToSelect(enchant.SelectedEnchant, CampaignService, shop.GetSelectedProducts())
                : reward.CardsToSelect;
            var isDeckReward = IsDeckReward(reward.RewardTypeCode);
            var deckCard = isDeckReward ? DeckCard(card, choices) : null;
            // Deck rewards match the deck card DeckCard found by campaign card id, so the text may
            // be an index, an id start or a code; other rewards match the text against the offered
            // codes only.
            var choice = choices.FirstOrDefault(x => isDeckReward ? x.CampaignCardId == deckCard?.Id : x.CardCode == card);
            if (choice == null)
            {
                _output.WriteLine($"pick: {reward.RewardTypeCode} applies to one of [{Choices(choices)}], not to {card}");
                return;
            }

            shop.CardOnProductSelected(product.Id, choice.CardCode, choice.CampaignCardId);
            _output.WriteLine($"picked {choice.CardCode}{(deckCard == null ? "" : " " + deckCard.Id)} for {reward.RewardTypeCode}");
        }

        private void TryWin()
        {
            // A null result means the run cannot end yet; otherwise the result prints like
            // abandon's.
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
            // An empty or null rank prints as -.
            _output.WriteLine($"run over: win {result.IsWin}, faction {result.FractionCode}, experience " +
                              $"{result.StartExp} -> {result.EndExp}, boss {result.CampaignResultBossCode ?? "-"}, score {result.Score}, rank {(string.IsNullOrEmpty(result.Rank) ? "-" : result.Rank)}, " +
                              $"unsealed [{string.Join(", ", result.UnsealedCardsDuringCampaign)}]");
        }

        // The deck between missions: the deck screen, the reward screen, the reward, upgrade and
        // enchant nodes and the crown shop.

        private void RegisterDeckCommands()
        {
            _commands["deck"] = args => Guarded(args, PrintDeck);
            _commands["reward"] = args => Guarded(args, () => RewardCommand(args));
            _commands["node"] = args => Guarded(args, PrintNodeChoice);
            _commands["take"] = args => Guarded(args, () => Take(args));
        }

        private void PrintDeck()
        {
            // Cards.Values order gives the indices DeckCard accepts.
            var cards = Campaign.Cards.Values.ToList();
            _output.WriteLine($"deck of {cards.Count} cards:");
            for (var i = 0; i < cards.Count; i++)
            {
                _output.WriteLine($"  {i}: {CardText(cards[i])}");
            }
        }

        /// <summary>
        /// The first eight characters of the Guid's default text, its first hex group, tell copies
        /// apart in output; DeckCard accepts any start of the id.
        /// </summary>
        private static string CardText(CampaignCard card) => $"{card.Code} {card.Id.ToString().Substring(0, 8)}{CardTraits(card)}";

        /// <summary>
        /// Traits are what can differ between two cards of one code; DeckCard compares them to
        /// decide whether a code names a single choice.
        /// </summary>
        private static string CardTraits(CampaignCard card) =>
            $"{(card.EnchantCode == EnchantCode.Undefined ? "" : " enchant " + card.EnchantCode)}" +
            $"{(card.UseCountLeft.HasValue ? " uses " + card.UseCountLeft : "")}";

        /// <summary>
        /// A deck card as deck prints it: its index, the start of its id or its code (among the
        /// offered cards where there is an offer). Copies alike are one choice; a code naming
        /// cards that differ is refused, the player names one by its index or id.
        /// </summary>
        private CampaignCard DeckCard(string text, SelectableCard[] offered = null)
        {
            var cards = Campaign.Cards.Values.ToList();
            // An integer is always read as a deck index, even when offers are given, and the
            // offers do not narrow it; so an id whose start is all digits, e.g. 12345678, cannot
            // be named by that start.
            if (int.TryParse(text, out var index))
            {
                return index >= 0 && index < cards.Count ? cards[index] : null;
            }

            // Copies sharing code and traits collapse into one choice: two plain copies of a code
            // return the first, but one enchanted and one plain copy give two trait texts and the
            // code is refused.
            var byCode = cards.Where(x => x.Code == text && (offered == null || offered.Any(o => o.CampaignCardId == x.Id))).ToList();
            if (byCode.Select(CardTraits).Distinct().Count() > 1)
            {
                _output.WriteLine($"several deck cards {text}: {string.Join(", ", byCode.Select(CardText))}; name one by its index or id");
                return null;
            }

            // An id start is tried before the code match and searched in the whole deck, not only
            // the offers, so callers compare the result with the offered ids themselves; a text
            // matching neither gives null.
            return cards.FirstOrDefault(x => x.Id.ToString().StartsWith(text, StringComparison.OrdinalIgnoreCase)) ?? byCode.FirstOrDefault();
        }

        /// <summary>
        /// Enum.TryParse takes a member name or a number; anything else throws FormatException,
        /// which Guarded does not turn into a message.
        /// </summary>
        private static EnchantCode Enchant(string text) =>
            Enum.TryParse<EnchantCode>(text, out var code) ? code : throw new FormatException();

        /// <summary>
        /// Deck-bound offers show code and id start, the forms DeckCard accepts; offers without a
        /// campaign card show only the code.
        /// </summary>
        private static string Choices(IEnumerable<SelectableCard> cards) =>
            string.Join(", ", cards.Select(x => x.CampaignCardId.HasValue
                ? $"{x.CardCode} {x.CampaignCardId.Value.ToString().Substring(0, 8)}"
                : x.CardCode));

        /// <summary>
        /// The code of an offered card named by its index among the offers, else the text itself.
        /// </summary>
        private static string OfferedCode(SelectableCard[] offered, string text) =>
            int.TryParse(text, out var offer) && offer >= 0 && offer < offered.Length ? offered[offer].CardCode : text;

        /// <summary>
        /// These four reward types act on a card already in the deck, so their choice is made by
        /// campaign card id instead of by code.
        /// </summary>
        private static bool IsDeckReward(RewardTypeCode type) =>
            type == RewardTypeCode.DuplicateCard || type == RewardTypeCode.RemoveCard ||
            type == RewardTypeCode.UpgradeCard || type == RewardTypeCode.EnchantCard;

        private void RewardCommand(string[] args)
        {
            var rewards = Campaign.Rewards;
            // With no index, every reward is listed with its index, its offers while not received
            // and its skip price when above zero.
            if (args.Length == 1)
            {
                _output.WriteLine($"{rewards.Count} rewards:");
                for (var i = 0; i < rewards.Count; i++)
                {
                    var reward = rewards[i];
                    _output.WriteLine($"  {i}: {reward.RewardCode} {reward.RewardTypeCode}" +
                                      $"{(reward.IsReceived ? ", received" : $", choose from [{Choices(reward.CardsToSelect)}]")}" +
                                      $"{(reward.SkipCorruptionPrice > 0 ? $", skip for {reward.SkipCorruptionPrice} corruption" : "")}");
                }

                return;
            }

            if (args[1] == "add")
            {
                // The debug console's way to the reward screen: the reward is stored with the
                // campaign, as the answer actions' rewards are.
                if (!GameDataManager.Rewards.HasItem(args[2]))
                {
                    _output.WriteLine($"reward: no reward {args[2]}");
                    return;
                }

                // The reward is added and the campaign saved at once, before the count is printed.
                CampaignService.AddReward(args[2]);
                CampaignService.Save(Campaign);
                _output.WriteLine($"added reward {args[2]}; rewards {rewards.Count}");
                return;
            }

            // Any other subcommand must be a reward index; a word throws FormatException from
            // int.Parse.
            var index = int.Parse(args[1]);
            if (index < 0 || index >= rewards.Count)
            {
                _output.WriteLine($"no reward {index}");
                return;
            }

            var taken = rewards[index];
            if (taken.IsReceived)
            {
                _output.WriteLine($"reward {index} already received");
                return;
            }

            // Deck and corruption are recorded before the reward acts so the line below shows its
            // effect.
            var before = DeckSnapshot();
            var corruption = Campaign.CorruptionValue;
            // args[2] is required: skip, a deck card for the four deck rewards, or an offered code
            // or offer index for the rest.
            if (args[2] == "skip")
            {
                taken.Skip();
            }
            else if (IsDeckReward(taken.RewardTypeCode))
            {
                // The reward screen offers only its cards.
                var card = DeckCard(args[2], taken.CardsToSelect);
                if (card == null || taken.CardsToSelect.All(x => x.CampaignCardId != card.Id))
                {
                    _output.WriteLine($"reward {index} {taken.RewardTypeCode} applies to one of [{Choices(taken.CardsToSelect)}], not to {args[2]}");
                    return;
                }

                // An enchant reward also needs an enchant name in args[3], e.g. reward 0 2
                // followed by a name enchants deck card 2 if that card is offered.
                if (taken.RewardTypeCode == RewardTypeCode.EnchantCard)
                {
                    taken.EnchantCard(card.Id, Enchant(args[3]));
                }
                else
                {
                    taken.GetReward(card.Code, card.Id);
                }
            }
            else
            {
                // Non-deck rewards take a code or offer index through OfferedCode; whether the
                // code is offered is left to GetReward, and IsReceived below shows whether it
                // took.
                taken.GetReward(OfferedCode(taken.CardsToSelect, args[2]));
            }

            _output.WriteLine($"reward {index} {taken.RewardTypeCode} {(taken.IsReceived ? "received" : "not received")}; " +
                              $"{DeckChange(before)}, corruption {corruption} -> {Campaign.CorruptionValue}");
            // RewardFinish runs only once no reward is left unreceived, so a partial pass leaves
            // the reward screen open.
            if (rewards.All(x => x.IsReceived))
            {
                // The reward screen closes once every reward is taken or skipped.
                CampaignService.RewardFinish();
                _output.WriteLine("all rewards taken");
                if (Campaign.CurrentQuestion is { IsPassed: false })
                {
                    PrintQuestion();
                }
            }
        }

        /// <summary>
        /// Keyed by card id with CardText as value, so a card kept under its id but renamed,
        /// enchanted or with changed uses shows as changed.
        /// </summary>
        private Dictionary<Guid, string> DeckSnapshot() => Campaign.Cards.Values.ToDictionary(x => x.Id, CardText);

        /// <summary>
        /// What changed in the deck since the snapshot: cards added, removed and changed.
        /// </summary>
        private string DeckChange(Dictionary<Guid, string> before)
        {
            // Added, removed and changed entries are listed in that order, e.g. a card A 1a2b3c4d
            // turned into B under the same id gives "deck 10 -> 10 [A 1a2b3c4d => B 1a2b3c4d]", a
            // removal "-A 1a2b3c4d".
            var after = DeckSnapshot();
            var added = after.Where(x => !before.ContainsKey(x.Key)).Select(x => "+" + x.Value);
            var removed = before.Where(x => !after.ContainsKey(x.Key)).Select(x => "-" + x.Value);
            var changed = after.Where(x => before.TryGetValue(x.Key, out var text) && text != x.Value)
                .Select(x => $"{before[x.Key]} => {x.Value}");
            var changes = added.Concat(removed).Concat(changed).ToList();
            return $"deck {before.Count} -> {after.Count}" + (changes.Count == 0 ? "" : $" [{string.Join("; ", changes)}]");
        }

        private void PrintNodeChoice()
        {
            var node = Campaign.ActiveNode;
            // Each node type reads its offer from its own source: the reward node service, the
            // upgrade node, or for enchant the computed deck cards and the enchants not excluded
            // from rewards.
            switch (node?.Type)
            {
                case ActNodeType.Reward:
                    var rewardNode = RewardNodeService.Instance.RewardNode;
                    _output.WriteLine($"reward node {node.Id}: choose one of [{Choices(rewardNode.CardsToSelect)}] or skip");
                    break;
                case ActNodeType.Upgrade:
                    _output.WriteLine($"upgrade node {node.Id}: upgrade one of [{Choices(CampaignService.UpgradeNode.CardsToSelect)}] or skip");
                    break;
                case ActNodeType.Enchant:
                    _output.WriteLine($"enchant node {node.Id}: enchant one of [{Choices(EnchantNodeCards())}] with one of [{string.Join(", ", EnchantNodeEnchants())}]");
                    break;
                default:
                    _output.WriteLine("the active node offers no card choice");
                    break;
            }
        }

        /// <summary>
        /// The enchant node's cards are computed for the EnchantCard type with null for both extra
        /// arguments, and rebuilt on each call from node and take.
        /// </summary>
        private SelectableCard[] EnchantNodeCards() =>
            RewardHelper.GetCardsToSelect(RewardTypeCode.EnchantCard, null, null, CampaignService, GameDataManager);

        private IEnumerable<EnchantCode> EnchantNodeEnchants() =>
            GameDataManager.Enchants.Values.Where(x => !x.ExcludeFromRewards).Select(x => x.Code);

        /// <summary>
        /// Takes the active reward, upgrade or enchant node's offer: take card|skip, or take card
        /// enchant on the enchant node.
        /// </summary>
        private void Take(string[] args)
        {
            var node = Campaign.ActiveNode;
            var before = DeckSnapshot();
            // args[1] is required; skip is honoured only on the reward and upgrade nodes, and on
            // the enchant node the word goes on to the card lookup, where it is refused unless it
            // names an offered card.
            var skip = args[1] == "skip";
            switch (node?.Type)
            {
                case ActNodeType.Reward:
                    var rewardNode = RewardNodeService.Instance.RewardNode;
                    if (skip)
                    {
                        rewardNode.Skip();
                    }
                    else
                    {
                        // The node offers only its cards.
                        var offered = rewardNode.CardsToSelect;
                        // The reward node's cards are not deck cards, so they are named by code or
                        // offer index, like non-deck rewards.
                        var code = OfferedCode(offered, args[1]);
                        if (offered.All(x => x.CardCode != code))
                        {
                            _output.WriteLine($"take: the reward node offers one of [{Choices(offered)}], not {args[1]}");
                            return;
                        }

                        rewardNode.GetReward(code);
                    }

                    break;
                case ActNodeType.Upgrade:
                case ActNodeType.Enchant:
                    if (skip && node.Type == ActNodeType.Upgrade)
                    {
                        CampaignService.UpgradeNode.Skip();
                        break;
                    }

                    // Each node offers only its cards, the enchant node only its enchants.
                    var choices = node.Type == ActNodeType.Upgrade ? CampaignService.UpgradeNode.CardsToSelect : EnchantNodeCards();
                    // The lookup may return any deck card; the check below keeps it to the node's
                    // offers, compared by campaign card id.
                    var card = DeckCard(args[1], choices);
                    if (card == null || choices.All(x => x.CampaignCardId != card.Id))
                    {
                        _output.WriteLine($"take: the {node.Type} node offers one of [{Choices(choices)}], not {args[1]}");
                        return;
                    }

                    // The enchant must parse and be one that EnchantNodeEnchants lists; an
                    // unparsable name throws FormatException before the message can be printed.
                    if (node.Type == ActNodeType.Enchant && !EnchantNodeEnchants().Contains(Enchant(args[2])))
                    {
                        _output.WriteLine($"take: the enchant node offers one of [{string.Join(", ", EnchantNodeEnchants())}], not {args[2]}");
                        return;
                    }

                    if (node.Type == ActNodeType.Upgrade)
                    {
                        CampaignService.UpgradeNode.GetReward(card.Code, card.Id);
                    }
                    else
                    {
                        CampaignService.EnchantNode.EnchantCard(card.Id, Enchant(args[2]));
                    }

                    break;
                default:
                    _output.WriteLine("the active node offers no card choice");
                    return;
            }

            // node still refers to the node taken, so its State shows whether the step finished
            // it.
            _output.WriteLine($"{(skip ? "skipped" : "took")} {node.Type} node {node.Id} ({node.State}); {DeckChange(before)}");
            if (Campaign.CurrentQuestion is { IsPassed: false })
            {
                PrintQuestion();
            }
        }

        /// <summary>
        /// The crown shop screen's prices: the settings' costs, and no cost for the corruption
        /// while the shop changes it for free.
        /// </summary>
        private int RemoveCardCrowns => GameDataManager.Settings.RemoveCardFromDeckCrownsCost;

        private int ChangeCorruptionCrowns(CrownShop shop) =>
            shop.ChangeCorruptionIsFree ? 0 : GameDataManager.Settings.DefaultChangeCorruptionCrownsCost;

        private void CrownShop(string[] args)
        {
            var shop = CampaignService.CrownShop;
            if (shop == null)
            {
                _output.WriteLine("no crown shop");
                return;
            }

            // Offers and crowns are captured before any step so the output can show crowns before
            // and after.
            var offers = shop.OfferedCards.ToList();
            var crowns = Campaign.CrownsCount;
            // The first switch completes close and buy and only checks the cost of remove and
            // corruption; those two go on to the second switch, and no subcommand or an unknown
            // one passes both to the listing.
            switch (args.Length > 1 ? args[1] : "")
            {
                case "close":
                    CampaignService.CrownShopClosedByUser();
                    _output.WriteLine("crown shop closed");
                    return;
                case "buy":
                    // The offer index counts OfferedCards as the listing prints them, sold ones
                    // included; TryBuyCardFromCrownShop decides whether the buy succeeds.
                    var offer = offers.ElementAtOrDefault(int.Parse(args[2]));
                    if (offer == null)
                    {
                        _output.WriteLine($"no offer {args[2]}");
                        return;
                    }

                    var cards = Campaign.Cards.Count;
                    var bought = CampaignService.TryBuyCardFromCrownShop(offer);
                    _output.WriteLine($"{(bought ? "bought" : "not bought")} {offer.CardModel.Code} for {offer.CrownPrice} crowns; " +
                                      $"crowns {crowns} -> {Campaign.CrownsCount}, cards {cards} -> {Campaign.Cards.Count}");
                    return;
                case "remove":
                case "corruption":
                    // The shop screen offers these only while the crowns cover the cost.
                    var cost = args[1] == "remove" ? RemoveCardCrowns : ChangeCorruptionCrowns(shop);
                    // E.g. with 3 crowns and a removal cost of 5 the command is refused before the
                    // card is looked up; a free corruption change costs 0 and always passes.
                    if (crowns < cost)
                    {
                        _output.WriteLine($"not enough crowns: {args[1]} costs {cost}, crowns {crowns}");
                        return;
                    }

                    break;
            }

            switch (args.Length > 1 ? args[1] : "")
            {
                case "remove":
                    // The card is named as deck prints it, with no offers to narrow a code.
                    var card = DeckCard(args[2]);
                    if (card == null)
                    {
                        _output.WriteLine($"no deck card {args[2]}");
                        return;
                    }

                    var before = DeckSnapshot();
                    CampaignService.RemoveCardFromDeckByCrownShop(card.Id);
                    _output.WriteLine($"removed {card.Code}; crowns {crowns} -> {Campaign.CrownsCount}, {DeckChange(before)}");
                    return;
                case "corruption":
                    var corruption = Campaign.CorruptionValue;
                    // args[2] must parse as an integer; it is passed to
                    // ChangeCorruptionByCrownShop unchecked.
                    CampaignService.ChangeCorruptionByCrownShop(int.Parse(args[2]));
                    _output.WriteLine($"corruption {corruption} -> {Campaign.CorruptionValue}, crowns {crowns} -> {Campaign.CrownsCount}");
                    return;
            }

            // The listing shows both costs, 0 for corruption while the shop makes that change
            // free.
            _output.WriteLine($"crown shop, crowns {crowns}: remove a card for {RemoveCardCrowns}, change corruption " +
                              $"for {ChangeCorruptionCrowns(shop)} crowns");
            for (var i = 0; i < offers.Count; i++)
            {
                _output.WriteLine($"  {i}: {offers[i].CardModel.Code} for {offers[i].CrownPrice} crowns{(offers[i].IsSold ? ", sold" : "")}");
            }
        }
    }
}
