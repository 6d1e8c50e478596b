/*
 * Drives the player's mission deck: playing, trading, discarding and stealing cards, returning
 * stolen ones, and changing cards by campaign id. It also manages the current hand and the last
 * hand. For the adviser choice it exposes a waiting flag, a list of cards delayed before the
 * choice, and a call that updates cards after it.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Services
{
    public interface IPlayerDeckService
    {
        int CurrentHandCardCount { get; }
        bool WaitingForAdviserChoice { get; }
        int ShufflesPerTick { get; }
        /// <summary>
        /// Getter-only list of mission cards held back while the adviser choice is pending. Callers
        /// can edit its contents but cannot replace the list.
        /// </summary>
        List<MissionCard> DelayedMissionCardsBeforeAdviserChoice { get; }

        void Start();
        void ResetCache();
        void PlayCard(MissionCard missionCard, IEntity spellTarget);
        void TradeCard(MissionCard missionCard, IEntityCanTradeCard tradingEntity);
        void DiscardCard(MissionCard missionCard);
        void StealCard(Guid cardId);
        /// <summary>
        /// Location and placeOnPileTop are optional; when they are omitted, null and false are
        /// passed.
        /// </summary>
        void ReturnStolenCard(Guid cardId, Point? location = null, bool placeOnPileTop = false);
        void UpgradeCard(Guid campaignCardId);
        void EnchantCard(Guid campaignCardId, EnchantCode enchantCode);
        void DeleteCard(Guid campaignCardId);
        void DuplicateCard(Guid campaignCardId);
        /// <summary>
        /// The card is named by code rather than by id, and the location is optional with a null
        /// default.
        /// </summary>
        void AddCardToDrawDeck(string cardCode, bool addToCampaign, Point? location = null);
        void AddCardToHand(ICardData cardData);
        void ResetHand();
        void UpgradeLastHand();
        void ResetLastHand();
        void UpdateCardsAfterAdviserChoice();
    }
}
