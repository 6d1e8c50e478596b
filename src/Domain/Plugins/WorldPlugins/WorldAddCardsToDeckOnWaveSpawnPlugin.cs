/*
 * Adds a configured number of copies of one card to the player's draw deck each time the mission
 * messenger reports a wave spawning. The card code and count are read once from settings, and the
 * handler is detached in Disposed.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldAddCardsToDeckOnWaveSpawnPlugin : BaseEntity, IPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IPlayerDeckService _playerDeckService;

        private readonly string _cardCode;
        private readonly int _numberOfCardsToAdd;

        public WorldAddCardsToDeckOnWaveSpawnPlugin(PluginModel pluginModel, MissionMessenger missionMessenger, IPlayerDeckService playerDeckService)
        {
            _missionMessenger = missionMessenger;
            _playerDeckService = playerDeckService;

            _cardCode = pluginModel.Settings["CardCode"];
            _numberOfCardsToAdd = int.Parse(pluginModel.Settings["NumberOfCards"]);

            _missionMessenger.OnWaveSpawning += OnWaveSpawning;
        }

        private void OnWaveSpawning(object sender, EventArgs e)
        {
            // A count of zero or less adds nothing; each copy is added with a null location.
            for (int i = 0; i < _numberOfCardsToAdd; ++i)
            {
                _playerDeckService.AddCardToDrawDeck(_cardCode, false, null);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnWaveSpawning -= OnWaveSpawning;
        }
    }
}
