/*
 * Turns card data looked up by code into a campaign-level card. A card can be built fresh with a
 * new identifier, copied from another card with its enchant kept, or restored from a save model. A
 * restored card keeps its saved identifier, enchant, remaining uses and optional boreal unit data.
 */
using System;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.SaveData.Models;

namespace Orx.Core.Domain
{
    public class CampaignCard : BaseCard
    {
        public string Code => CardData.Code;

        /// <summary>
        /// A fresh card starts unenchanted, and the optional boreal unit data is passed through as
        /// given.
        /// </summary>
        public CampaignCard(string code, IGameDataManager gameDataManager, CampaignBorealUnitData borealUnitData = null)
            : base(Guid.NewGuid(), gameDataManager.Cards.GetItem(code), borealUnitData, EnchantCode.Undefined) { }

        /// <summary>
        /// Copies the card data and enchant but not the boreal unit data, and takes a new
        /// identifier, so the copy is a separate card from the original.
        /// </summary>
        public CampaignCard(ICard originalCard)
            : base(Guid.NewGuid(), originalCard.CardData, null, originalCard.EnchantCode) { }

        public CampaignCard(CardSaveModel saveModel, IGameDataManager gameDataManager)
            : base(saveModel.Id, gameDataManager.Cards.GetItem(saveModel.Code), GetCampaignBorealUnitData(saveModel), saveModel.EnchantCode, saveModel.UseCountLeft) { }

        public override string ToString()
        {
            // The enchant is mentioned only when one is set; an unenchanted card prints just its
            // code.
            if (EnchantCode != EnchantCode.Undefined)
            {
                return $"Campaign card {Code} with {EnchantCode}";
            }

            return "Campaign card " + Code;
        }

        /// <summary>
        /// Returns null when the save holds no boreal unit, so the base receives null, as it does
        /// in the copy constructor.
        /// </summary>
        private static CampaignBorealUnitData GetCampaignBorealUnitData(CardSaveModel saveModel)
        {
            if (saveModel.CampaignBorealUnit != null)
            {
                return new CampaignBorealUnitData(saveModel.CampaignBorealUnit);
            }

            return null;
        }

        public void UpdateCampaignBorealUnitData(CampaignBorealUnitData newCampaignBorealUnitData)
        {
            CampaignBorealUnitData = newCampaignBorealUnitData;
        }
    }
}
