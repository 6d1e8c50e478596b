/*
 * Combines enchant and card-selection processing into a reward entity that records its code, type,
 * selected card and whether it was received.
 */
using System;
using Orx.Core.Domain.Enums;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IReward : IEntity, IEnchantProcessor, ICardSelectProcessor
    {
        string RewardCode { get; }
        bool RewardIsSelected { get; }
        string SelectedCardCode { get; }
        Guid? SelectedCampaignCardId { get; }
        RewardTypeCode RewardTypeCode { get; }
        bool IsReceived { get; }
    }
}
