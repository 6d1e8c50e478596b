/*
 * Holds cards taken from the player's deck by a building until the next day starts. The
 * constructor steals each preselected card id through the deck service and records it. On
 * DayStarted, every stashed card is returned at the building's location. The building is then
 * notified and the set cleared. Disposal unregisters the plugin from DayStarted.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class RoyalMarketPlugin : BaseEntity, ICardsStashPlugin, IMissionEventConsumer<DayStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IPlayerDeckService _playerDeckService;
        /// <summary>
        /// The building seen as a card-stash owner; its Location is where returned cards are
        /// placed.
        /// </summary>
        private readonly IEntityCanStashCards _entityWithStashedCards;
        private readonly HashSet<Guid> _stashedCards = new HashSet<Guid>();
        /// <summary>
        /// Returns the live set rather than a copy, so callers see it emptied after each return.
        /// </summary>
        public HashSet<Guid> StashedCards => _stashedCards;

        public PluginType PluginType => PluginType.RoyalMarket;


        public RoyalMarketPlugin(IBuilding building, MissionMessenger missionMessenger,
            IPlayerDeckService playerDeckService, HashSet<Guid> preselectedCards)
        {
            _entityWithStashedCards = building as IEntityCanStashCards;
            _missionMessenger = missionMessenger;
            _playerDeckService = playerDeckService;

            StashCards(preselectedCards);
            _missionMessenger.Register(MissionEvent.DayStarted, this);
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            ReturnStashedCards();
        }

        private void StashCards(HashSet<Guid> preselectedCards)
        {
            // A null preselection stashes nothing, but the plugin still registers for DayStarted.
            if (preselectedCards == null)
                return;

            foreach (var cardId in preselectedCards)
            {
                _playerDeckService.StealCard(cardId);
                _stashedCards.Add(cardId);
            }
        }

        private void ReturnStashedCards()
        {
            foreach (var card in _stashedCards)
            {
                _playerDeckService.ReturnStolenCard(card, _entityWithStashedCards.Location, true);
            }

            // The building is notified after all returns, and even when the set was empty.
            _entityWithStashedCards.StashedCardsReturned();
            // Clearing afterwards means each DayStarted returns only cards stashed since the
            // previous one.
            _stashedCards.Clear();
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
        }
    }
}
