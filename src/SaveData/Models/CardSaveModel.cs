/*
 * Captures a CampaignCard for saving by copying its id, code and enchant, plus an optional boreal
 * unit snapshot; the remaining use count is kept only for cards that remember it through the
 * campaign.
 */
using System;
using Orx.Core.Domain;
using Orx.Core.GameData.Enums;

namespace Orx.Core.SaveData.Models
{
    [Serializable]
    public class CardSaveModel : ISaveModel
    {
        public Guid Id { get; set; }

        public string Code { get; set; }

        public EnchantCode EnchantCode { get; set; }

        public int? UseCountLeft { get; set; }

        public CampaignBorealUnitSaveModel CampaignBorealUnit { get; set; }

        public CardSaveModel()
        {
        }

        public CardSaveModel(CampaignCard card)
        {
            Id = card.Id;
            Code = card.Code;
            EnchantCode = card.EnchantCode;
            // Null when the card has no boreal unit data, through the null-conditional call.
            CampaignBorealUnit = card.CampaignBorealUnitData?.ToSaveModel();
            // Otherwise UseCountLeft keeps its default of null.
            if (card.RememberUseCountDuringCampaign)
            {
                UseCountLeft = card.UseCountLeft;
            }
        }
    }
}
