/*
 * Manages the player's cards during a mission as three id lists kept in the mission data manager:
 * draw deck, hand and discard pile. MissionCards maps each id to its card, and
 * CurrentCampaignCards holds the cards that persist in the campaign. The constructor builds
 * mission cards from the campaign; if any advisers exist, the deck starts as just the advisers and
 * every other card waits in a delayed list until an adviser is played. Playing, trading or
 * discarding routes through DiscardInner, which exhausts, loops or discards the card and then
 * refills the hand via DrawInner, reshuffling the discard pile into the deck when it runs low.
 * Start must be called for the service to react to hand-size changes and returning commanders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buffs; 
using Orx.Core.Domain.Camps.Data;
using Orx.Core.Domain.Cards;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers.SpellPlayStrategies;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services; 
using Orx.Core.Domain.Spells;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using EnchantCode = Orx.Core.GameData.Enums.EnchantCode;
using CardType = Orx.Core.GameData.Enums.CardType;

namespace Orx.Core.Domain.Services
{
    public class PlayerDeckService : IPlayerDeckService
    {
        private readonly MissionWorld _world;
        private readonly IGameDataManager _gameDataManager;
        private readonly IMissionDataManager _missionDataManager;
        private readonly ItemService _itemService;
        private readonly CastleService _castleService;
        private readonly BuffService _buffService;
        private readonly MissionMessenger _missionMessenger;
        private readonly INomadLandService _nomadLandService;
        private readonly CampaignService _campaignService;
        private readonly SpellPlayStrategyFactory _spellPlayStrategyFactory;
        
        /// <summary>
        /// How many cards a hand reset or an emptied hand draws; starts at the hand size and
        /// follows it whenever OnHandCardCountChanged fires.
        /// </summary>
        private int _redrawCardCount;
        
        /// <summary>
        /// Bumped on every reshuffle and passed as the seed argument, so each reshuffle asks for a
        /// different random sequence.
        /// </summary>
        private int _moveDiscardToDeskSeedDiff;
        private readonly GoldService _goldService;
        private readonly RandomService _randomService;

        /// <summary>
        /// Hand snapshot taken at the start of PlayCard, including the played card; it stays null
        /// until the first PlayCard, so UpgradeLastHand and ResetLastHand need a card played first.
        /// </summary>
        private Guid[] _lastHandCards;
        /// <summary>
        /// Non-null exactly while the adviser choice is pending; holds the non-adviser cards not
        /// yet registered in MissionCards.
        /// </summary>
        private List<MissionCard> _delayedMissionCardsBeforeAdviserChoice;
       
        /// <summary>
        /// Counts reshuffles since the last ResetCache.
        /// </summary>
        public int ShufflesPerTick { get; private set; }
        public int CurrentHandCardCount => _world.HandCardCount;
        public bool WaitingForAdviserChoice => _delayedMissionCardsBeforeAdviserChoice != null;
        public List<MissionCard> DelayedMissionCardsBeforeAdviserChoice => _delayedMissionCardsBeforeAdviserChoice;

        public PlayerDeckService(MissionMessenger missionMessenger, CampaignService campaignService, RandomService randomService, IGameDataManager gameDataManager, GoldService goldService, 
            IMissionDataManager missionDataManager, ItemService itemService, CastleService castleService, BuffService buffService, 
            INomadLandService nomadLandService, SpellPlayStrategyFactory spellPlayStrategyFactory)
        {
            _missionMessenger = missionMessenger;
            _randomService = randomService;
            _gameDataManager = gameDataManager;
            _goldService = goldService;
            _missionDataManager = missionDataManager;
            _itemService = itemService;
            _castleService = castleService;
            _buffService = buffService;
            _nomadLandService = nomadLandService;
            _world = missionDataManager.World;
            _campaignService = campaignService;
            _spellPlayStrategyFactory = spellPlayStrategyFactory;

            _redrawCardCount = _world.HandCardCount;
            
            var adviserChoices = new List<Guid>();

            // Created non-null, so WaitingForAdviserChoice is true until
            // AddDelayedMissionCardToPlayerDeck sets it to null.
            _delayedMissionCardsBeforeAdviserChoice = new List<MissionCard>();
            foreach (CampaignCard cardData in campaignService.Campaign.Cards.Values)
            {
                // Orx cards are skipped entirely: they get no mission card and are not copied into
                // CurrentCampaignCards.
                if (!cardData.CardData.IsOrxCard)
                {
                    var missionCard = new MissionCard(cardData, _missionMessenger, goldService, missionDataManager, itemService, castleService,
                        nomadLandService, gameDataManager, campaignService, spellPlayStrategyFactory);
                    if (cardData.CardData.CardType == CardType.Adviser)
                    {
                        adviserChoices.Add(cardData.Id);
                        // Advisers are registered at once so they can be drawn; other cards join
                        // MissionCards only later.
                        _missionDataManager.MissionCards.Add(cardData.Id, missionCard);
                    }
                    else
                    {
                        _delayedMissionCardsBeforeAdviserChoice.Add(missionCard);
                    }

                    _missionDataManager.CurrentCampaignCards.Add(cardData.Id, cardData);
                }
            }

            // With advisers, the deck holds only them; without any, the delayed cards go straight
            // into a shuffled deck.
            if (adviserChoices.Count > 0)
            {
                _missionDataManager.DeckCards = adviserChoices;
            }
            else
            {
                AddDelayedMissionCardToPlayerDeck();
            }
            
            // Draws a full hand from whichever deck was just set, advisers or regular cards.
            DrawInner(CurrentHandCardCount);
        }

        public void ResetCache()
        {
            ShufflesPerTick = 0;
        }

        /// <summary>
        /// A returning commander becomes a new mission-only card of the given code, placed in the
        /// discard pile with no hand refill.
        /// </summary>
        private void CommanderReturn(object sender, CommanderReturnEventArgs e)
        {
            AddCardToDiscard(e.CommanderCardCode, false, e.Location);
        }

        public void Start()
        {
            _missionMessenger.OnHandCardCountChanged += OnHandCardCountChanged;
            _missionMessenger.OnCommanderReturn += CommanderReturn;
        }

        public void PlayCard(MissionCard missionCard, IEntity spellTarget)
        {
            // Taken before the discard so the played card is included in the snapshot.
            _lastHandCards = _missionDataManager.HandCards.ToArray();

            // The card leaves the hand and its replacement is drawn before the card's effect runs.
            DiscardInner(missionCard, true, false);
            missionCard.Play(_missionDataManager.Mission, spellTarget);

            if (missionCard.CardData.CardType == CardType.Adviser)
            {
                // Playing an adviser ends the choice: the delayed cards form the deck and the hand
                // is redrawn.
                UpdateCardsAfterAdviserChoice();
            }
        }

        public void TradeCard(MissionCard missionCard, IEntityCanTradeCard tradingEntity)
        {
            // The trading entity decides whether exhaustion is skipped; the card is still played
            // afterwards with no target.
            DiscardInner(missionCard, true, tradingEntity.IsSkipExhaust);
            tradingEntity.TradeCard(missionCard);
            missionCard.Play(_missionDataManager.Mission, default);
        }

        public void DiscardCard(MissionCard missionCard)
        {
            // Passes onCardPlayed as true, so a discarded loop card goes back into the deck like a
            // played one, the hand refills, and the card's Discarded hook is not called.
            DiscardInner(missionCard, true, false);
            _missionMessenger.CardDiscarded(missionCard.Id);
        }

        /// <summary>
        /// Removes a card from every pile and from both registries, unlike StealCard, which keeps
        /// the registry entries.
        /// </summary>
        private void RemoveCard(Guid cardId)
        {   
            RemoveCardFromDecks(cardId);
            _missionDataManager.CurrentCampaignCards.Remove(cardId);
            _missionDataManager.MissionCards.Remove(cardId);
        }

        public void StealCard(Guid cardId)
        {
            // The card stays in MissionCards and CurrentCampaignCards, so ReturnStolenCard can put
            // the same id back.
            RemoveCardFromDecks(cardId);

            // Refills the free slot if the stolen card was in hand.
            UpdateHandCardCount();
            
            _missionMessenger.OnCardRemoved();
        }
        public void ReturnStolenCard(Guid cardId, Point? location = default, bool placeOnPileTop = false)
        {
            // Defaults to the bottom of the deck; placeOnPileTop puts the card where the next draw
            // takes it.
            AddCardToDeck(cardId, location, placeOnPileTop);
        }

        private void RemoveCardFromDecks(Guid cardId)
        {
            if (_missionDataManager.HandCards.Contains(cardId))
            {
                _missionDataManager.HandCards.Remove(cardId);
            }
            if (_missionDataManager.DeckCards.Contains(cardId))
            {
                _missionDataManager.DeckCards.Remove(cardId);
            }
            if (_missionDataManager.DiscardedCards.Contains(cardId))
            {
                _missionDataManager.DiscardedCards.Remove(cardId);
            }
        }

        /// <summary>
        /// Both registries are indexed directly, so an id missing from either one, such as a card
        /// created without addToCampaign, throws KeyNotFoundException.
        /// </summary>
        public void UpgradeCard(Guid campaignCardId)
        {
            _missionDataManager.MissionCards[campaignCardId].Upgrade();
            _missionDataManager.CurrentCampaignCards[campaignCardId].Upgrade();
        }
        
        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            _missionDataManager.MissionCards[campaignCardId].Enchant(enchantCode);
            _missionDataManager.CurrentCampaignCards[campaignCardId].Enchant(enchantCode);
        }

        public void DeleteCard(Guid campaignCardId)
        {
            MissionCard card = _missionDataManager.MissionCards[campaignCardId];
            if (card != default)
            {
                RemoveCard(card.Id);
                // Draws one replacement; DrawInner does nothing if the hand is already full.
                DrawInner(1);

                _missionMessenger.OnCardRemoved();
            }
        }

        public void ResetHand()
        {
            // Copied to an array because discarding during the reset removes ids from HandCards.
            var currentHands = _missionDataManager.HandCards.ToArray();
            ResetHandInner(currentHands);
        }

        public void DuplicateCard(Guid campaignCardId)
        {
            MissionCard originalMissionCard = _missionDataManager.MissionCards[campaignCardId];
            
            // The copy gets its own id, is registered in both registries and goes to the bottom of
            // the deck.
            var duplicatedCampaignCard = new CampaignCard(originalMissionCard);
            _missionDataManager.CurrentCampaignCards.Add(duplicatedCampaignCard.Id, duplicatedCampaignCard);   
            
            var duplicatedMissionCard = new MissionCard(duplicatedCampaignCard, _missionMessenger, _goldService, 
                _missionDataManager, _itemService, _castleService, 
                _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            _missionDataManager.MissionCards.Add(duplicatedCampaignCard.Id, duplicatedMissionCard);   
            
            AddCardToDeck(duplicatedCampaignCard.Id);
        }
        
        /// <summary>
        /// Draws the gap between the hand size and the current hand; for a full or overfull hand
        /// DrawInner returns early. addRedrawCount also makes the new hand size the reset draw
        /// count.
        /// </summary>
        private void UpdateHandCardCount(bool addRedrawCount = false)
        {
            if (addRedrawCount)
            {
                _redrawCardCount = CurrentHandCardCount;
            }
            
            DrawInner(CurrentHandCardCount - _missionDataManager.HandCards.Count);
        }
        
        /// <summary>
        /// With addToCampaign the card is also stored in CurrentCampaignCards; otherwise it exists
        /// only for this mission.
        /// </summary>
        public void AddCardToDrawDeck(string cardCode, bool addToCampaign, Point? location = default)
        {
            MissionCard missionCard;
            
            if (addToCampaign)
            {
                var campaignCard = new CampaignCard(cardCode, _gameDataManager);
                _missionDataManager.CurrentCampaignCards.Add(campaignCard.Id, campaignCard);                
                
                missionCard = new MissionCard(campaignCard, _missionMessenger, 
                    _goldService, _missionDataManager, _itemService, _castleService, 
                    _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            }
            else
            {
                missionCard = new MissionCard(cardCode, _missionMessenger, 
                    _goldService, _missionDataManager, _itemService, _castleService, 
                    _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            }
            
            _missionDataManager.MissionCards.Add(missionCard.Id, missionCard);

            AddCardToDeck(missionCard.Id, location);
        }

        /// <summary>
        /// Puts a new card straight into hand without checking the hand size and without touching
        /// the deck.
        /// </summary>
        public void AddCardToHand(ICardData cardData)
        {
            var missionCard = new MissionCard(cardData, _missionMessenger, _goldService, 
                _missionDataManager, _itemService, _castleService,
                _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            
            _missionDataManager.MissionCards.Add(missionCard.Id, missionCard);

            AddCardInner(missionCard.Id);
            _missionMessenger.CardAdded(missionCard.Id, null, false);
        }

        private void AddCardToDiscard(string cardCode, bool addToCampaign, Point? location = default)
        {
            MissionCard missionCard;
            
            if (addToCampaign)
            {
                var campaignCard = new CampaignCard(cardCode, _gameDataManager);
                _missionDataManager.CurrentCampaignCards.Add(campaignCard.Id, campaignCard);
                
                missionCard = new MissionCard(campaignCard, _missionMessenger, 
                    _goldService, _missionDataManager, _itemService, _castleService,
                    _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            }
            else
            {
                missionCard = new MissionCard(cardCode, _missionMessenger, 
                    _goldService, _missionDataManager, _itemService, _castleService,
                    _nomadLandService, _gameDataManager, _campaignService, _spellPlayStrategyFactory);
            }
            
            _missionDataManager.MissionCards.Add(missionCard.Id, missionCard);

            AddCardToDiscard(missionCard.Id, location);
        }

        /// <summary>
        /// Draws up to count cards from the top of the deck, reshuffling the discard pile when
        /// needed. Example: hand size 5, 3 cards in hand, count 2, deck 1, discard 4. Available is
        /// 2, one card is taken, the reshuffle appends four cards, and the missing card is taken
        /// from the deck excluding the first one.
        /// </summary>
        private void DrawInner(int count, bool ignoreHandCardCount = false)
        {
            // Returns early on a full hand; ignoreHandCardCount lifts this check.
            if (!ignoreHandCardCount && _missionDataManager.HandCards.Count >= CurrentHandCardCount)
            {
                return;
            }

            // Caps the request at the full hand size, not at the free slots; callers that need it
            // pass the free-slot count themselves.
            count = count <= CurrentHandCardCount ? count : CurrentHandCardCount;
                
            // Get card from deck
            var combinedCardCount = _missionDataManager.DeckCards.Count + _missionDataManager.DiscardedCards.Count;
            // Never asks for more than deck and discard hold together, and the reshuffle below
            // moves the whole discard into the deck, so the top-up cannot run short.
            var availableCardCount = combinedCardCount < count ? combinedCardCount : count;
                
            // Ids stay in DeckCards until the loop below removes them, which is why the top-up
            // filters out those already picked.
            var drawnCardGuids = _missionDataManager.DeckCards.Take(availableCardCount).ToList();
            // Reshuffles a non-empty discard pile as soon as this draw would empty the deck, even
            // if the deck alone covers it.
            if (_missionDataManager.DeckCards.Count - availableCardCount <= 0 && _missionDataManager.DiscardedCards.Count > 0)
            {
                MoveDiscardToDesk();
            }
            
            if (drawnCardGuids.Count < availableCardCount)
            {
                var neededAddingCount = availableCardCount - drawnCardGuids.Count;
                Guid[] additionalGuidToDraw = _missionDataManager.DeckCards.Where(x => !drawnCardGuids.Contains(x)).Take(neededAddingCount).ToArray();
                drawnCardGuids.AddRange(additionalGuidToDraw);
            }
            
            // Add to hand
            foreach (Guid drawnCardGuid in drawnCardGuids)
            {
                AddCardInner(drawnCardGuid);
                _missionDataManager.DeckCards.Remove(drawnCardGuid);
            }
        }

        /// <summary>
        /// Adds the card to the hand, lets it update itself on draw, then announces it; no
        /// hand-size check is made.
        /// </summary>
        private void AddCardInner(Guid cardGuid)
        {
            _missionDataManager.HandCards.Add(cardGuid);
            _missionDataManager.MissionCards[cardGuid].UpdateOnDraw();
            _missionMessenger.Invoke(new HandCardAddedEventArgs(cardGuid));
        }

        /// <summary>
        /// Moves a card out of the hand. onCardPlayed marks a play, trade or discard rather than a
        /// reset, and enables the loop placement, the death-grow card and the refill draw.
        /// skipExhaust bypasses both the mission and the campaign exhaust checks.
        /// </summary>
        private void DiscardInner(MissionCard missionCard, bool onCardPlayed, bool skipExhaust)
        {
            Guid cardId = missionCard.Id;
            
            // An exhausted card is placed in no pile, so it leaves the mission's rotation.
            if (!skipExhaust && missionCard.TryExhaust())
            {
                _missionMessenger.Invoke(new CardExhaustedEventArgs());
            }
            else
            {
                if (onCardPlayed && missionCard.IsLoop)
                {
                    // A played loop card goes back just under the top card of the deck, or becomes
                    // the only card when the deck is empty.
                    _missionDataManager.DeckCards.Insert(_missionDataManager.DeckCards.Count > 0 ? 1 : 0, cardId);
                }
                else
                {
                    _missionDataManager.DiscardedCards.Add(cardId);
                }
                
                if (!onCardPlayed)
                {
                    // Only reset discards call the card's Discarded hook.
                    missionCard.Discarded();
                }
            }

            // Cards that remember use across the campaign also spend a use on their campaign copy;
            // once that copy is exhausted, it is dropped from CurrentCampaignCards.
            if (!skipExhaust && missionCard.RememberUseCountDuringCampaign && _missionDataManager.CurrentCampaignCards.TryGetValue(cardId, out CampaignCard campaignCard))
            {
                if (campaignCard.TryExhaust())
                {
                    _missionDataManager.CurrentCampaignCards.Remove(cardId);
                }
            }

            if (onCardPlayed && missionCard.IsDeathGrow && missionCard.IsExhausted)
            {
                // Adds the upgrade-next card as a mission-only card at the bottom of the deck;
                // this runs while the played card is still in HandCards, so the refill inside
                // AddCardToDeck still counts it.
                AddCardToDrawDeck(missionCard.CardData.UpgradeNextCardCode, false, null);
            }
            
            _missionDataManager.HandCards.Remove(cardId);

            if (onCardPlayed)
            {
                DrawForDiscard();
            }
        }
        
        /// <summary>
        /// With EnableDrawCardOnPlayCard, each play draws one card; otherwise nothing is drawn
        /// until the hand is empty, and then a whole redraw count is drawn.
        /// </summary>
        private void DrawForDiscard()
        {
            if (_gameDataManager.Settings.EnableDrawCardOnPlayCard)
            {
                DrawInner(1);
                return;
            }
                
            if (_missionDataManager.HandCards.Count < 1)
            {
                DrawInner(_redrawCardCount);
            }
        }

        /// <summary>
        /// Appends the discard pile in random order below the cards still in the deck and empties
        /// it. It then applies the reshuffle side effects: fatigue, a defence buff from the
        /// artifact settings, the per-tick counter and a reshuffled event.
        /// </summary>
        public void MoveDiscardToDesk()
        {
            _moveDiscardToDeskSeedDiff++;
            foreach (var discardedCardGuid in _missionDataManager.DiscardedCards
                .OrderByRandom(_randomService.GetStageRandomWithSeed(_moveDiscardToDeskSeedDiff)))
            {
                _missionDataManager.DeckCards.Add(discardedCardGuid);
            }
            
            _missionDataManager.DiscardedCards.Clear();

            if (_missionDataManager.MissionArtifactSettings.FatigueIsActive)
            {
                _missionDataManager.World.IncreaseFatigueOnShuffle();
            }

            if(_missionDataManager.MissionArtifactSettings.IncreaseOrxDefenceForDeckReshuffle != default)
            {
				_buffService.Add(new PerkBuffData(_missionDataManager.MissionArtifactSettings.IncreaseOrxDefenceForDeckReshuffle.BuffCode, _gameDataManager));
            }

            ShufflesPerTick++;
            _missionMessenger.Invoke(DeckReshuffledEventArgs.Empty);
        }

        /// <summary>
        /// Tries to upgrade every card in the last snapshot, including the played card and cards no
        /// longer in hand.
        /// </summary>
        public void UpgradeLastHand()
        {
            foreach (Guid lastHandCardGuid in _lastHandCards)
            {
                MissionCard lastHandCard = _missionDataManager.MissionCards[lastHandCardGuid];
                lastHandCard.TryUpgrade();
            }
        }
        
        public void ResetLastHand()
        {
            // Keeps only snapshot cards still in hand, so cards drawn since the play are not
            // reset.
            var lastHandCardsInHand = new HashSet<Guid>(_lastHandCards);
            lastHandCardsInHand.IntersectWith(_missionDataManager.HandCards);
            
            ResetHandInner(lastHandCardsInHand.ToArray());
        }

        private void AddCardToDeck(Guid cardId, Point? location = default, bool placeOnTop = false)
        {
            if (placeOnTop)
            {
                _missionDataManager.DeckCards.Insert(0, cardId);
            }
            else
            {
                _missionDataManager.DeckCards.Add(cardId);
            }
            
            // While the adviser choice is pending the hand holds advisers, so no refill is drawn
            // from the deck.
            if (!WaitingForAdviserChoice)
            {
                UpdateHandCardCount();
            }
            _missionMessenger.CardAdded(cardId, location, true);
        }

        /// <summary>
        /// Adds the card to the discard pile with no refill draw.
        /// </summary>
        private void AddCardToDiscard(Guid cardId, Point? location = default)
        {
            _missionDataManager.DiscardedCards.Add(cardId);
            _missionMessenger.CardAdded(cardId, location, false);
        }
                
        private void OnHandCardCountChanged(object sender, EventArgs e)
        {
            UpdateHandCardCount(true);
        }

        /// <summary>
        /// Discards each non-static card in the given set and keeps static ones, then draws the
        /// smaller of the redraw count and the number of cards reset, minus the kept ones. Example:
        /// redraw count 5, 4 cards reset of which 1 is static: drawCount is 4 and 3 cards are
        /// drawn.
        /// </summary>
        private void ResetHandInner(Guid[] cardsToReset)
        {
            var stayInHand = new List<Guid>();
            
            foreach (var cardGuid in cardsToReset)
            {
                var missionCard = _missionDataManager.MissionCards[cardGuid];

                if (!missionCard.IsStatic)
                {
                    // Exhaust if redraw is disabled for card
                    var skipExhaust = !missionCard.CardData.ExhaustOnRedraw;

                    // Reset discards pass onCardPlayed as false: no loop placement, no refill per
                    // card, and the card's Discarded hook runs.
                    DiscardInner(missionCard, false, skipExhaust);
                }
                else
                {
                    missionCard.StayInHandOnReset();
                    stayInHand.Add(cardGuid);
                }
            }

            int drawCount = _redrawCardCount;
            if (cardsToReset.Length < drawCount)
            {
                drawCount = cardsToReset.Length;
            }

            if (stayInHand.Count < drawCount)
            {
                var neededAddingCount = drawCount - stayInHand.Count;
                DrawInner(neededAddingCount);
            }

            _missionMessenger.Redrawn(stayInHand);
        }

        /// <summary>
        /// Must run only once, because it sets the delayed list to null, which ends
        /// WaitingForAdviserChoice. The deck is rebuilt from every non-adviser mission card,
        /// favourites first and in random order within each group, replacing whatever DeckCards
        /// held.
        /// </summary>
        private void AddDelayedMissionCardToPlayerDeck()
        {
            foreach (MissionCard missionCard in _delayedMissionCardsBeforeAdviserChoice)
            {
                _missionDataManager.MissionCards.Add(missionCard.Id, missionCard);
            }
            _delayedMissionCardsBeforeAdviserChoice = null;
            
            List<Guid> cardList = _missionDataManager.MissionCards.Where(x => x.Value.CardData.CardType != CardType.Adviser)
                .OrderByDescending(x => x.Value.IsFavourite)
                .ThenByRandom(_randomService.GetStageRandomWithSeed(null))
                .Select(x => x.Key)
                .ToList();
            _missionDataManager.DeckCards = cardList;
        }
        
        public void UpdateCardsAfterAdviserChoice()
        {
            AddDelayedMissionCardToPlayerDeck();

            // Clears the hand without discarding, so unplayed advisers leave play, then draws a
            // full hand from the new deck.
            _missionDataManager.HandCards.Clear();
            DrawInner(CurrentHandCardCount);
            
            _missionMessenger.AdviserChosen();
        }
    }
}
