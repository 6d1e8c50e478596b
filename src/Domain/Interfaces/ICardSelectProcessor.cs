/*
 * Describes a card selection step: the offered cards, a selection mode, a corruption price for
 * skipping, and calls to skip, preselect a card or claim the reward.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface ICardSelectProcessor
    {
        string CardSelectActionTranslation { get; }
        SelectableCard[] CardsToSelect { get; }
        RewardCardSelectMode SelectMode { get; }
        int SkipCorruptionPrice { get; }
        void Skip();
        void PreSelectCard(string cardCode, Guid? campaignCardId = null);
        
        void GetReward();

        /// <summary>
        /// This overload names the chosen card by code, and the campaign card id may be left null.
        /// </summary>
        void GetReward(string cardCode, Guid? campaignCardId = null);
    }
}
