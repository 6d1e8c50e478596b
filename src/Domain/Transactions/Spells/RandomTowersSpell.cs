/*
 * Replaces the models of randomly chosen towers in a target castle with towers drawn by weighted
 * rarity from the campaign's tower cards. TryProcessInner builds a pooled code-to-weight
 * dictionary from the campaign's tier 1 AllTower cards. It then visits the castle's towers in
 * random order and calls TryChangeTower on each, until the configured number of changes has
 * succeeded or the towers run out. TryChangeTower draws one code, skipping the tower's current
 * base tower when it has a related card, and keeps the tower's upgrade tier through the drawn
 * card's upgrade list.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class RandomTowersSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        private readonly Castle _targetCastle;

        public RandomTowersSpell(SpellModel spellModel, Castle spellTarget)
        {
            _spellModel = spellModel;
            _targetCastle = spellTarget;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var numberOfTowersToChange = int.Parse(_spellModel.Settings["NumberOfTowersToChange"]);
            // Weights are indexed by rarity: 0 for common, 1 for rare and 2 for legendary,
            // matching GetWeight.
            var towerTierWeights = new[]
            {
                int.Parse(_spellModel.Settings["CommonTowersWeight"]),
                int.Parse(_spellModel.Settings["RareTowersWeight"]),
                int.Parse(_spellModel.Settings["LegendaryTowersWeight"])
            };
            // The dictionary returns to the pool when the holder is disposed at the end of the
            // method.
            using var keyValuePoolHolder =
                CollectionPool<Dictionary<string, int>, KeyValuePair<string, int>>.Get(out var availableTowerCodes);
            GetAvailableTowerCodesWithWeight(context.GameDataManager, context.CampaignService.Campaign.AvailableCampaignCards, towerTierWeights,
                availableTowerCodes);
            // Counts successful changes only. A failed attempt moves on to the next tower without
            // using up the quota.
            var changeTowerCounter = 0;
            foreach (var tower in _targetCastle.Towers.OrderByRandom(RandomHelper.TrueRnd))
            {
                var towerChangeSuccessful = TryChangeTower(context, tower, availableTowerCodes);
                if (!towerChangeSuccessful)
                {
                    continue;
                }

                changeTowerCounter++;
                // Checked after each success, so processing stops once the counter reaches the
                // setting.
                if (changeTowerCounter >= numberOfTowersToChange)
                {
                    break;
                }
            }

            return true;
        }

        private bool TryChangeTower(IContext context, Tower tower, Dictionary<string, int> availableTowerCodes)
        {
            // Towers without a related card are treated as tier 1 and exclude nothing from the
            // draw.
            var hasRelatedCards = tower.BuildingModel.RelatedCardModel != null;
            // The first entry of the related card's upgrade list names a card. That card's spawn
            // object code is passed as the code to skip in the draw.
            var skipTowerCodes = hasRelatedCards
                ? new[] {context.GameDataManager.Cards.GetItem(tower.BuildingModel.RelatedCardModel.UpgradeList[0]).SpawnObjectCode}
                : null;
            // One entity is requested and the first element read. A null or empty result counts as
            // a failed change.
            var towerCode = RandomHelper.GetEntities(RandomHelper.TrueRnd, availableTowerCodes,
                1, skipTowerCodes)[0];
            if (!string.IsNullOrEmpty(towerCode))
            {
                var upgradeTier = hasRelatedCards ? tower.BuildingModel.RelatedCardModel.Tier : 1;
                // For a tier 3 tower, the drawn code is looked up as a card and entry 2 of its
                // upgrade list becomes the model code. A tier 1 tower uses the drawn code itself.
                var towerModelCode = upgradeTier == 1
                    ? towerCode
                    : context.GameDataManager.Cards.GetItem(towerCode).UpgradeList[upgradeTier - 1];
                var towerModel = context.GameDataManager.Towers.GetItem(towerModelCode);
                tower.ChangeModel(towerModel);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only tier 1 cards of type AllTower are added, keyed by spawn object code. Dictionary.Add
        /// throws if two such cards share a spawn object code.
        /// </summary>
        private static void GetAvailableTowerCodesWithWeight(IGameDataManager gameDataManager, HashSet<string> availableCampaignCards, int[] towerTierWeights, Dictionary<string, int> availableTowerCodes)
        {
            foreach (var availableCampaignCard in availableCampaignCards)
            {
                var cardModel = gameDataManager.Cards.GetItem(availableCampaignCard);
                if (cardModel.CardType != CardType.AllTower)
                {
                    continue;
                }

                if (cardModel.Tier != 1)
                {
                    continue;
                }

                availableTowerCodes.Add(cardModel.SpawnObjectCode, GetWeight(towerTierWeights, cardModel));
            }
        }

        private static int GetWeight(int[] towerTierWeights, CardModel cardModel)
        {
            switch (cardModel.CardRareType)
            {
                case CardRareType.Common: return towerTierWeights[0];
                case CardRareType.Rare: return towerTierWeights[1];
                case CardRareType.Legendary: return towerTierWeights[2];
                // Any rarity other than the three mapped ones throws, which aborts the spell.
                default: throw new ArgumentOutOfRangeException();
            }
        }
    }
}
