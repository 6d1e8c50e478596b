/*
 * Spawns orx portals when the player casts a spell during the day. For each played card, it checks
 * that it is not night, that the card is not an orx card and that its type is Spell. When all
 * three hold, it asks the portal service for the configured number of portals, unit code and
 * number of spawned units. The card-played handler is attached in the constructor and removed in
 * Disposed.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldAddPortalOnCastSpellPlugin : BaseEntity, IPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly OrxPortalService _orxPortalService;
        private readonly DayNightService _dayNightService;
        
        private readonly int _numberOfPortalsToSpawn;
        private readonly string _unitCodeToSpawn;
        private readonly int _numberOfSpawnedUnits;

        public PluginType PluginType => PluginType.WorldAddPortalOnCastSpell;

        public WorldAddPortalOnCastSpellPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
                                OrxPortalService orxPortalService, DayNightService dayNightService)
        {
            _missionMessenger = missionMessenger;
            _orxPortalService = orxPortalService;
            _dayNightService = dayNightService;

            _numberOfPortalsToSpawn = int.Parse(pluginModel.Settings["NumberOfPortals"]);
            _unitCodeToSpawn = pluginModel.Settings["UnitCodeToSpawn"];
            _numberOfSpawnedUnits = int.Parse(pluginModel.Settings["NumberOfSpawnedUnits"]);

            missionMessenger.OnCardPlayed += OnCardPlayed;
        }

        private void OnCardPlayed(object sender, EventArguments.CardPlayedEventArgs e)
        {
            // All three conditions must hold, so a spell at night spawns nothing, and neither does
            // any orx card, even a spell.
            if (!_dayNightService.IsNight &&
                !e.MissionCard.CardData.IsOrxCard &&
                e.MissionCard.CardData.CardType == CardType.Spell)
            {
                _orxPortalService.SpawnPortals(_numberOfPortalsToSpawn, _unitCodeToSpawn, _numberOfSpawnedUnits);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnCardPlayed -= OnCardPlayed;
        }
    }
}
