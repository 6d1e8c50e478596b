/*
 * Registers console commands that print what the description, encyclopedia and quest screens would
 * show, and one that takes a quest reward. Card, building and artifact texts come from
 * GameDataManager items, using the built Description first and translating DescriptionTranslation
 * when it is null. The quest commands find a vault or village among the running mission's keepers,
 * and the reward command changes the mission's cards through the reward itself. The tutorial
 * events line in PrintQuests is printed whether or not a mission runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;
using SceneMain.Helpers;

namespace Orx.Host
{
    public partial class HostSession
    {
        /// <summary>
        /// Fills the shared _commands table. Each handler gets the split command line, with its
        /// arguments starting at args[1].
        /// </summary>
        partial void RegisterViewCommands()
        {
            _commands["describe"] = args =>
            {
                // args[1] picks the kind and args[2] the code. A missing argument throws
                // IndexOutOfRangeException and an unknown kind throws FormatException, and both
                // leave the handler uncaught.
                switch (args[1])
                {
                    case "card":
                        DescribeCard(args[2]);
                        break;
                    case "building":
                        DescribeBuilding(args[2]);
                        break;
                    case "artifact":
                        DescribeArtifact(args[2]);
                        break;
                    default:
                        throw new FormatException();
                }
            };
            _commands["encyclopedia"] = _ => PrintEncyclopedia();
            _commands["quests"] = _ => PrintQuests();
            // Passed as a method group because QuestReward decides from the argument count whether
            // to list or take a reward.
            _commands["questreward"] = QuestReward;
        }

        /// <summary>
        /// The text a card view shows: the built description where the card has a builder, else
        /// the plain translation.
        /// </summary>
        public string GetCardDescription(string code) =>
            GameDataManager.Cards.TryGetItem(code, out var card) ? card.Description ?? LocalizationDataManager.Translate(card.DescriptionTranslation) : null;

        /// <summary>
        /// Same fallback as GetCardDescription: null for an unknown code, else Description, or the
        /// translation when Description is null.
        /// </summary>
        public string GetBuildingDescription(string code) =>
            GameDataManager.Buildings.TryGetItem(code, out var building) ? building.Description ?? LocalizationDataManager.Translate(building.DescriptionTranslation) : null;

        public string GetArtifactDescription(string code) =>
            GameDataManager.Artifacts.TryGetItem(code, out var artifact) ? artifact.Description ?? LocalizationDataManager.Translate(artifact.DescriptionTranslation) : null;

        private void DescribeCard(string code)
        {
            if (!GameDataManager.Cards.TryGetItem(code, out var card))
            {
                _output.WriteLine($"describe: no card {code}");
                return;
            }

            // The title is always translated. The description repeats the lookup by code, which
            // has already succeeded here.
            _output.WriteLine($"{LocalizationDataManager.Translate(card.TitleTranslation)}: {GetCardDescription(code)}");
        }

        private void DescribeBuilding(string code)
        {
            if (!GameDataManager.Buildings.TryGetItem(code, out var building))
            {
                _output.WriteLine($"describe: no building {code}");
                return;
            }

            _output.WriteLine($"{LocalizationDataManager.Translate(building.TitleTranslation)}: {GetBuildingDescription(code)}");
        }

        /// <summary>
        /// An artifact's description, then the lines of the perks it adds to a mission, directly
        /// or through its buffs, as the artifact tooltip lists them.
        /// </summary>
        private void DescribeArtifact(string code)
        {
            if (!GameDataManager.Artifacts.TryGetItem(code, out var artifact))
            {
                _output.WriteLine($"describe: no artifact {code}");
                return;
            }

            _output.WriteLine($"{LocalizationDataManager.Translate(artifact.TitleTranslation)}: {GetArtifactDescription(code)}");
            // A null perk or buff array counts as empty. Perk codes resolve directly, and buff
            // codes resolve to the perk model PerkViewHelper derives from the buff. Null results
            // from either source are dropped before printing.
            var perks = (artifact.MissionPerks ?? Array.Empty<string>()).Select(x => GameDataManager.Perks.GetItem(x))
                .Concat((artifact.MissionPerkBuffs ?? Array.Empty<string>()).Select(x => PerkViewHelper.GetPerkModelFromBuff(GameDataManager.Buffs.GetItem(x))))
                .Where(x => x != null);
            foreach (var perk in perks)
            {
                _output.WriteLine($"  perk {perk.Code}: {PerkViewHelper.GetPerkFormattedDescription(perk)}");
            }
        }

        /// <summary>
        /// The encyclopedia screen's lists: each faction's cards, the neutral, orx and artifact
        /// cards, marking the sealed ones.
        /// </summary>
        private void PrintEncyclopedia()
        {
            foreach (var fraction in GameDataManager.Fractions.Values)
            {
                // Prints one line per faction, in the order GameDataManager.Fractions yields them,
                // before the neutral, orx and artifact lists.
                PrintEncyclopediaList($"faction {fraction.Code}", EncyclopediaHelper.GetAllFractionCards(fraction.Code, null, true));
            }

            PrintEncyclopediaList("neutral", EncyclopediaHelper.GetAllNeutralCards(null, true));
            PrintEncyclopediaList("orx", EncyclopediaHelper.GetAllOrxCards(null, true));
            PrintEncyclopediaList("artifacts", EncyclopediaHelper.GetAllArtifacts());
        }

        private void PrintEncyclopediaList(string title, IEnumerable<CardModel> cards)
        {
            // Cards are sorted by code. The sealed check consults four global progress services,
            // so a card is marked "(sealed)" by whichever family's progress covers it, e.g. "c12
            // (sealed), c13".
            var names = cards.OrderBy(x => x.Code).Select(x =>
                EncyclopediaHelper.CardIsSealed(x, GlobalScope.ArtifactCardsProgressService, GlobalScope.OrxCardsProgressService,
                    GlobalScope.FractionCardsProgressService, GlobalScope.AdviserCardsProgressService)
                    ? $"{x.Code} (sealed)"
                    : x.Code);
            _output.WriteLine($"{title}: {string.Join(", ", names)}");
        }

        /// <summary>
        /// The vault screen: the rewards of the done quests of the vault or village at x y
        /// (GetRewards()), and one taken with an offered card (GetReward); the card goes to the deck.
        /// </summary>
        private void QuestReward(string[] args)
        {
            if (!RequireRunningMission())
            {
                return;
            }

            // args[1] and args[2] are the keeper's map point. int.Parse throws on non-numeric
            // input.
            var at = new Point(int.Parse(args[1]), int.Parse(args[2]));
            // Vaults come before villages, and the first keeper at that location wins. A keeper
            // that is not an IEntityWithLocation can never match.
            var keeper = Mission.MissionDataManager.Vaults.Values.Cast<IEntityWithQuests>().Concat(Mission.VillageService.Villages)
                .FirstOrDefault(x => x is IEntityWithLocation located && located.Location == at);
            if (keeper == null)
            {
                _output.WriteLine($"questreward: no vault or village at {at.X} {at.Y}; quests lists them");
                return;
            }

            var rewards = keeper.QuestLine.GetRewards();
            // With only coordinates given, lists the rewards with the indices that the taking form
            // expects in args[3].
            if (args.Length == 3)
            {
                _output.WriteLine($"'{keeper.Title}' {keeper.QuestLine.State}, {rewards.Length} rewards:");
                for (var i = 0; i < rewards.Length; i++)
                {
                    _output.WriteLine($"  {i}: {rewards[i].RewardCode} {rewards[i].RewardTypeCode}, choose from [{Choices(rewards[i].CardsToSelect)}]");
                }

                return;
            }

            var index = int.Parse(args[3]);
            // Keeps the index within the reward array. With 2 rewards, 0 and 1 are accepted and 2
            // or -1 is refused.
            if (index < 0 || index >= rewards.Length)
            {
                _output.WriteLine($"questreward: no reward {index} of {rewards.Length}");
                return;
            }

            // The screen offers only the reward's cards.
            var offered = rewards[index].CardsToSelect;
            var code = OfferedCode(offered, args[4]);
            // The resolved code must equal one offered CardCode, so a card outside the reward's
            // selection is refused before GetReward runs and nothing changes.
            if (offered.All(x => x.CardCode != code))
            {
                _output.WriteLine($"questreward: reward {index} offers one of [{Choices(offered)}], not {args[4]}");
                return;
            }

            var data = Mission.MissionDataManager;
            // Both counts are read before GetReward so the output can show the change, e.g. deck
            // 12 -> 13 when the card joins the deck.
            var (deck, cards) = (data.DeckCards.Count, data.CurrentCampaignCards.Count);
            rewards[index].GetReward(code);
            _output.WriteLine($"took {code} from '{keeper.Title}'; deck {deck} -> {data.DeckCards.Count}, the run's cards {cards} -> " +
                              $"{data.CurrentCampaignCards.Count}, {keeper.QuestLine.State}");
        }

        /// <summary>
        /// The quest lines of the mission's vaults and villages with their progress, and the
        /// tutorial events passed so far.
        /// </summary>
        private void PrintQuests()
        {
            // The check is a plain string comparison, so a mission in any state other than
            // "running" falls through to the else branch.
            if (Mission != null && MissionState == "running")
            {
                var keepers = Mission.MissionDataManager.Vaults.Values.Cast<IEntityWithQuests>()
                    .Concat(Mission.VillageService.Villages);
                foreach (var keeper in keepers)
                {
                    var line = keeper.QuestLine;
                    // Adds the current quest's count only when it has a required count, e.g. ",
                    // quest 3/5"; otherwise only the completed steps are shown.
                    var progress = line.QuestRequiredCount != null ? $", quest {line.QuestCurrentCount}/{line.QuestRequiredCount}" : "";
                    // A closed vault or a neutral village shows how its quests are unlocked.
                    var locked = keeper is Vault { IsActive: false } || keeper is Village { IsNeutral: true };
                    // Only locked keepers append the translated unlock text, so an active vault or
                    // a non-neutral village shows none.
                    var unlock = locked ? $" ({LocalizationDataManager.Translate(line.UnlockDescriptionTranslation)})" : "";
                    // Vaults and villages that carry no location print without coordinates, which
                    // then cannot be used with questreward.
                    var at = keeper is IEntityWithLocation located ? $" at {located.Location.X} {located.Location.Y}" : "";
                    _output.WriteLine($"{keeper.GetType().Name.ToLowerInvariant()} '{keeper.Title}'{at} {LocalizationDataManager.Translate(line.TitleTranslation)}: " +
                                      $"{line.State}, steps done {line.QuestsCompleted}/{line.DifficultySteps.Length}{progress}{unlock}");
                }
            }
            else
            {
                _output.WriteLine("no mission; quest lines belong to a mission's vaults and villages");
            }

            // Filters all tutorial events by the global progress service and prints their
            // translated titles in the order the dictionary yields them. An empty list prints
            // nothing after the colon.
            var passed = GameDataManager.TutorialEvents.Values
                .Where(x => GlobalScope.TutorialEventsProgressService.IsPassed(x.Code))
                .Select(x => LocalizationDataManager.Translate(x.TitleTranslation));
            _output.WriteLine($"tutorial events passed: {string.Join(", ", passed)}");
        }
    }
}
