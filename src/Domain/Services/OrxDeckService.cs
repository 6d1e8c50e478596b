/*
 * Builds the Orx side's deck for a mission and schedules in advance which cards are tied to which
 * wave. The constructor creates the mission's Orx card collections, fills them from the campaign's
 * Orx cards, and pre-generates the per-wave schedule. GetWaveNumberWhenCardWillBePlayed reads the
 * initial schedule, while the remaining schedule is exposed for callers to consume. PlayCard
 * exhausts a card, plays it and notifies the messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Helpers.SpellPlayStrategies;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.Utils;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services
{
    public class OrxDeckService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly WaveService _waveService;
        private readonly RandomService _randomService;

        /// <summary>
        /// This is a copy of the outer list. The inner arrays are shared with the remaining list,
        /// but removing entries from the remaining list leaves this one intact.
        /// </summary>
        private readonly List<Guid[]> _initialCardsPlayOnWaveCollections;
        private readonly List<Guid[]> _remainingCardsPlayOnWaveCollections;
        public List<Guid[]> RemainingCardsPlayOnWaveCollections => _remainingCardsPlayOnWaveCollections;

        public OrxDeckService(IMissionDataManager missionDataManager, CampaignService campaignService, MissionMessenger missionMessenger,
            GoldService goldService, ItemService itemService, CastleService castleService, WaveService waveService, RandomService randomService,
            INomadLandService nomadLandService, IGameDataManager gameDataManager, SpellPlayStrategyFactory spellPlayStrategyFactory)
        {
            _missionDataManager = missionDataManager;
            _missionMessenger = missionMessenger;
            _waveService = waveService;
            _randomService = randomService;

            // Both collections are replaced here. A duplicate card id would make the dictionary
            // Add calls throw.
            _missionDataManager.OrxMissionCards = new Dictionary<Guid, MissionCard>(ListCapacity.OrxCardsCapacity);
            _missionDataManager.OrxHandCards = new List<Guid>(ListCapacity.OrxCardsCapacity);

            foreach (CampaignCard pair in campaignService.Campaign.Cards.Values)
            {
                if (pair.CardData.IsOrxCard)
                {
                    _missionDataManager.CurrentCampaignCards.Add(pair.Id, pair);
                    
                    MissionCard missionCard = new MissionCard(pair, missionMessenger, goldService, missionDataManager, itemService, castleService, nomadLandService, gameDataManager, campaignService, spellPlayStrategyFactory);
                    _missionDataManager.OrxMissionCards.Add(pair.Id, missionCard);
                    _missionDataManager.OrxHandCards.Add(pair.Id);
                }
            }
            
            List<Guid[]> wavesCards = PreGenerateOrxCardPlayCollections();
            _remainingCardsPlayOnWaveCollections = wavesCards;
            _initialCardsPlayOnWaveCollections = wavesCards.ToList();
        }

        public int GetWaveNumberWhenCardWillBePlayed(MissionCard missionCard)
        {
            // Unlimited cards appear in every wave's entry, so no single wave is returned for
            // them.
            if (!missionCard.UseCount.HasValue)// Not limited card
            {
                return -1; 
            }

            for (int i = 0; i < _initialCardsPlayOnWaveCollections.Count; i++)
            {
                foreach (Guid id in _initialCardsPlayOnWaveCollections[i])
                {
                    if (id == missionCard.Id)
                    {
                        return i;
                    }
                }
            }

            // A limited card that is absent from the schedule is logged and reported as wave 0.
            UnityConsole.LogError("There is no " + missionCard.CardData.Code + " card in orx deck!");
            return 0;
        }

        private List<Guid[]> PreGenerateOrxCardPlayCollections()
        {
            int wave = _missionDataManager.Mission.Seed;
            int waveToSpawnCount = _waveService.WavesToSpawn.Count;

            using (CollectionPool<List<Guid>, Guid>.Get(out List<Guid> infinityCards))    
            using (CollectionPool<List<Guid>, Guid>.Get(out List<Guid> limitedCards))    
            {
                foreach (KeyValuePair<Guid, MissionCard> cardPair in _missionDataManager.OrxMissionCards)
                {
                    if (cardPair.Value.UseCount.HasValue)
                    {
                        limitedCards.Add(cardPair.Key);
                    }
                    else
                    {
                        infinityCards.Add(cardPair.Key);
                    }
                }

                // The limited cards are shuffled with the random that RandomService returns for
                // the mission seed, and that order decides which limited card lands in which wave.
                limitedCards.Shuffle(_randomService.GetStageRandomWithSeed(wave));

                List<Guid[]> wavesCards = new List<Guid[]>();

                for (int i = 0; i < waveToSpawnCount; i++)
                {
                    // This can only fire on the first pass, when the mission has no Orx cards at
                    // all, and it leaves the schedule empty; limited cards run out only on the
                    // last pass.
                    if (infinityCards.Count == 0 && limitedCards.Count < 1)
                    {
                        break;
                    }

                    // Spreads the remaining limited cards over the remaining waves using integer
                    // division. Five cards over three waves take 5/3 = 1, then 4/2 = 2, then 2/1 =
                    // 2, and the final pass always takes everything left.
                    int cardsForTheWaveCount = limitedCards.Count / (waveToSpawnCount - i);

                    using (CollectionPool<List<Guid>, Guid>.Get(out List<Guid> cardsForTheWave))
                    {
                        for (int j = 0; j < cardsForTheWaveCount; j++)
                        {
                            int lastElement = limitedCards.Count - 1;
                            cardsForTheWave.Add(limitedCards[lastElement]);
                            limitedCards.RemoveAt(lastElement);
                        }
                        
                        // Every entry also lists all unlimited cards.
                        cardsForTheWave.AddRange(infinityCards);
                        
                        wavesCards.Add(cardsForTheWave.ToArray());
                    }

                    wave++;
                }

                // The shares never shrink from one pass to the next, so reversing puts the larger
                // shares first: the five-card example becomes 2, 2, 1 from wave 0 onward.
                wavesCards.Reverse();
            
                return wavesCards;
            }
        }
        
        public void PlayCard(MissionCard missionCard)
        {
            // The card is exhausted before it is played, and only a successful TryExhaust removes
            // it from the hand; otherwise it stays in the hand.
            DiscardInner(missionCard);
            missionCard.Play(_missionDataManager.Mission, default);
            _missionMessenger.OrxCardPlayed(missionCard);
        }

        private void DiscardInner(MissionCard deckCard)
        {
            if (deckCard.TryExhaust())
            {
                _missionDataManager.OrxHandCards.Remove(deckCard.Id);
            }
        }
    }
}
