/*
 * Holds all card models keyed by code and links each card to the rest of the game data. The
 * constructor indexes and precalculates each imported card. Precalculate then runs once the tile,
 * camp, building and Orx tables exist: it first wires upgrade chains, then sets per-card flags and
 * spawn targets. The lookups read the same dictionary, and Validate and ResetLocalizationCache
 * pass through to every card.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Cards;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Factories
{
    public class CardGameDataFactory : IGameDataFactory<CardModel, string>
    {
        /// <summary>
        /// Orx upgrade chains end at this tier, so a shorter chain starts at a higher tier.
        /// </summary>
        private const int MaxOrxCardTierCount = 5;

        public IEnumerable<CardModel> Values => Items.Values;
        public Dictionary<string, CardModel> Items { get; } = new Dictionary<string, CardModel>();

        public CardGameDataFactory(IEnumerable<CardModel> importedCards, GameDataModel gameData)
        {
            foreach (CardModel newCard in importedCards)
            {
                // Dictionary.Add throws ArgumentException on a repeated card code, so codes must
                // be unique across the import.
                Items.Add(newCard.Code, newCard);
                newCard.Precalculate(gameData);
            }
        }

        public void Precalculate(
            Dictionary<string, TileModel> tiles,
            IGameDataFactory<CampModel, string> camps,
            IGameDataFactory<IBuildingModel<string>, string> buildings,
            IGameDataFactory<OrxModel, string> orxes,
            List<CardUpgradeModel> gameDataCardUpgrades = null)
        {
            // Upgrade links are set before the per-card loop. Calling Precalculate without the
            // list leaves any earlier links untouched.
            if (gameDataCardUpgrades != null)
            {
                SetCardUpgradeInfo(gameDataCardUpgrades);
            }

            foreach (CardModel cardModel in Values)
            {
                if (tiles.TryGetValue(cardModel.Code, out TileModel tileModel))
                {
                    cardModel.SetTile(tileModel);

                    // Each building on the tile is looked up by code in the building table before
                    // the flags below are checked.
                    var tileBuildings = tileModel.Buildings.Select(tileBuildingModel =>
                            buildings.GetItem(tileBuildingModel.BuildingCode))
                        .ToArray();
                    // These flags are only ever set to true here, never cleared.
                    if (tileBuildings.Any(x => x.BuildingPrefabs.Any(y => y.ObstacleCode != ObstacleCode.Undefined)))
                    {
                        cardModel.SetHasObstacles(true);
                    }

                    if (tileBuildings.Any(x => x.Type == BuildingType.Castle))
                    {
                        cardModel.SetHasCastles(true);
                    }

                    if (tileBuildings.Any(x => x.Type == BuildingType.Road))
                    {
                        cardModel.SetHasRoads(true);
                    }

                    if (tileModel.Sides.Any(x => x == GroundType.NomadLand))
                    {
                        cardModel.SetHasNomadLand(true);
                    }
                }

                // Only Spawn cards get spawn targets. A code missing from its table is skipped
                // quietly, leaving the target unset, and only camps also set SpawnsCamp.
                if (cardModel.CardType == CardType.Spawn)
                {
                    switch (cardModel.CardSpawnObject)
                    {
                        case CardSpawnObject.Camp:
                            if (camps.TryGetItem(cardModel.SpawnObjectCode, out CampModel campModel))
                            {
                                cardModel.SetSpawnsCamp(true);
                                cardModel.SetSpawnObjectCampModel(campModel);
                            }

                            break;
                        case CardSpawnObject.Unit:
                            if (orxes.TryGetItem(cardModel.SpawnObjectCode, out OrxModel unitModel))
                            {
                                cardModel.SetSpawnObjectUnitModel(unitModel);
                            }

                            break;
                        case CardSpawnObject.Building:
                            if (buildings.TryGetItem(cardModel.SpawnObjectCode,
                                out IBuildingModel<string> buildingModel))
                            {
                                cardModel.SetSpawnObjectBuildingModel(buildingModel);
                            }

                            break;
                        case null:
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Wires every card named in the upgrade lists into a chain linked both ways. Each card
        /// gets the full list, its next and previous card codes, and a tier.
        /// </summary>
        private void SetCardUpgradeInfo(List<CardUpgradeModel> cardUpgrades)
        {
            var allUpgradeCards = cardUpgrades
                .Where(x => x.UpgradeList != null)
                .SelectMany(x => x.UpgradeList)
                .ToArray();

            // A card listed twice, in one list or across lists, would belong to two chains, so any
            // repeat stops loading.
            if (allUpgradeCards.Length != allUpgradeCards.Distinct().Count())
            {
                throw new System.ApplicationException(
                    "Some cards are mentioned twice in Upgrades! Fix CardUpgrades.yaml!");
            }

            foreach (CardUpgradeModel cardUpgradeModel in cardUpgrades)
            {
                // Null or empty lists are skipped; a single-entry list throws, since a chain needs
                // at least two cards.
                if (cardUpgradeModel.UpgradeList == null || cardUpgradeModel.UpgradeList.Length <= 0) continue;
                if (cardUpgradeModel.UpgradeList.Length == 1)
                {
                    throw new System.ApplicationException("Upgrade list should have more than 1 card code: " +
                                                          cardUpgradeModel.UpgradeList[0] +
                                                          "! Fix CardUpgrades.yaml!");
                }

                // The first card decides the branch. GetItem throws CodeNotFoundException if any
                // listed code is not a known card.
                CardModel cardModel = GetItem(cardUpgradeModel.UpgradeList[0]);
                if (cardModel.IsOrxCard)
                {
                    if (cardUpgradeModel.UpgradeList.Length > MaxOrxCardTierCount)
                    {
                        throw new System.ApplicationException(
                            $"Upgrade list should not have more than {MaxOrxCardTierCount} Orx Card codes: " +
                            cardUpgradeModel.UpgradeList[0] + "! Fix CardUpgrades.yaml!");
                    }

                    cardModel.SetUpgradeList(cardUpgradeModel.UpgradeList);
                    // Orx chains are aligned to end at tier 5. A list of 3 gives the first card
                    // tier 3, and the loop sets the next two cards to 4 and 5.
                    int firstTierForUpgradeList = MaxOrxCardTierCount - cardUpgradeModel.UpgradeList.Length + 1;
                    cardModel.SetTier(firstTierForUpgradeList);
                    for (int i = 1, tier = firstTierForUpgradeList;
                        i < cardUpgradeModel.UpgradeList.Length;
                        i++, tier++)
                    {
                        string upgradeCardCode = cardUpgradeModel.UpgradeList[i];
                        CardModel upgradeCardModel = GetItem(upgradeCardCode);
                        cardModel.SetUpgradeNextCard(upgradeCardModel.Code);
                        upgradeCardModel.SetUpgradeList(cardUpgradeModel.UpgradeList);
                        upgradeCardModel.SetUpgradePrevCard(cardModel.Code);
                        upgradeCardModel.SetTier(tier + 1);
                        // The current card becomes the previous link for the next pass of the
                        // loop.
                        cardModel = upgradeCardModel;
                    }
                }
                else
                {
                    // Non-Orx chains count up from the first card: the second card gets tier 2,
                    // the third gets 3. The first card's tier is not set here.
                    CardModel prevUpgradeModel = GetItem(cardUpgradeModel.UpgradeList[0]);
                    prevUpgradeModel.SetUpgradeList(cardUpgradeModel.UpgradeList);
                    for (int i = 1; i < cardUpgradeModel.UpgradeList.Length; i++)
                    {
                        string upgradeCardCode = cardUpgradeModel.UpgradeList[i];
                        CardModel upgradeModel = GetItem(upgradeCardCode);
                        prevUpgradeModel.SetUpgradeNextCard(upgradeModel.Code);
                        upgradeModel.SetUpgradeList(cardUpgradeModel.UpgradeList);
                        upgradeModel.SetUpgradePrevCard(prevUpgradeModel.Code);
                        upgradeModel.SetTier(i + 1);
                        prevUpgradeModel = upgradeModel;
                    }
                }
            }
        }

        /// <summary>
        /// An unknown code raises CodeNotFoundException naming that code, instead of the
        /// dictionary's own KeyNotFoundException.
        /// </summary>
        public CardModel GetItem(string code)
        {
            if (Items.ContainsKey(code))
            {
                return Items[code];
            }

            throw new CodeNotFoundException("Item with code " + code + " is not found not found!");
        }

        public bool HasItem(string code)
        {
            return Items.ContainsKey(code);
        }

        /// <summary>
        /// Null is checked first because Dictionary.TryGetValue throws ArgumentNullException on a
        /// null key.
        /// </summary>
        public bool TryGetItem(string code, out CardModel item)
        {
            if (code == null)
            {
                item = null;
                return false;
            }

            return Items.TryGetValue(code, out item);
        }

        /// <summary>
        /// Runs each card's own validation in dictionary order.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            foreach (CardModel cardModel in Items.Values)
            {
                cardModel.Validate(GameDataManager.Instance);
            }
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            foreach (CardModel cardModel in Values)
            {
                cardModel.ResetLocalizationCache(gameDataModel);
            }
        }
    }
}
