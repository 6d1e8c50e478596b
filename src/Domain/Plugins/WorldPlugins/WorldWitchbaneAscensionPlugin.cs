/*
 * Each time a card is exhausted, a configured buff is applied to all of the player's warrior
 * camps, boreal camp units, buildings, castle buildings and castles. The buff is resolved once in
 * the constructor from its code through the game data. The same PerkBuffData instance goes to
 * every recipient on each event. The class registers for CardExhausted through the generic
 * consumer interfaces, and Disposed unregisters.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldWitchbaneAscensionPlugin : BaseEntity, IPlugin, IConsumer<CardExhaustedEventArgs, MissionEvent>, IDisposableConsumer
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly CastleService _castleService;
        private readonly WarriorService _warriorService;
        private readonly PerkBuffData _buffData;

        public WorldWitchbaneAscensionPlugin(PluginModel pluginModel, IGameDataManager gameDataManager,
            MissionMessenger missionMessenger, IMissionDataManager missionDataManager, CastleService castleService, WarriorService warriorService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _castleService = castleService;
            _warriorService = warriorService;

            string buffCode = pluginModel.Settings["BuffCode"];
            _buffData = new PerkBuffData(buffCode, gameDataManager);

            _missionMessenger.Register(MissionEvent.CardExhausted, this);
        }

        /// <summary>
        /// There is no counter or cooldown: exhausting three cards applies the buff three times to
        /// each target, and how repeats stack is up to AddBuff.
        /// </summary>
        public void Consume(CardExhaustedEventArgs eventArgs)
        {
            foreach (var camp in _missionDataManager.Camps)
            {
                camp.Value.AddBuff(_buffData);
            }

            foreach (var borealCamp in _warriorService.BorealCamps)
            {
                // Boreal camps are not buffed themselves; the buff goes to the unit each camp
                // holds.
                borealCamp.Value.Unit.AddBuff(_buffData);
            }

            foreach (var building in _missionDataManager.Buildings)
            {
                building.Value.AddBuff(_buffData);
            }

            foreach (var building in _missionDataManager.BuildingCastles)
            {
                building.Value.AddBuff(_buffData);
            }

            foreach (var castle in _castleService.Castles)
            {
                castle.Value.AddBuff(_buffData);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.CardExhausted, this);
        }
    }
}
