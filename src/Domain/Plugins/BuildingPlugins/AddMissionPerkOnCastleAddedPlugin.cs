/*
 * Adds one mission perk per castle, built from the perk code in the plugin settings. The
 * constructor first adds a perk for each castle that already exists. It then registers for
 * CastleAdded, and each later event adds one more perk. Disposal unregisters it, so no perks are
 * added after that.
 */
using Orx.Core.GameData;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class AddMissionPerkOnCastleAddedPlugin : BaseEntity, IPlugin, IMissionEventConsumer<CastleAddedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;
        private readonly PerkService _perkService;
        private readonly string _perkCode;

        public PluginType PluginType => PluginType.AddMissionPerkOnCastleAdded;

        public AddMissionPerkOnCastleAddedPlugin(
            PluginModel pluginModel,
            MissionMessenger missionMessenger,
            IGameDataManager gameDataManager,
            CastleService castleService,
            PerkService perkService)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;
            _perkService = perkService;

            _perkCode = pluginModel.Settings["PerkCode"];

            // This catches up on castles that existed before the plugin. With 3 castles the loop
            // calls AddMissionPerk three times, the same count as if the plugin had seen each
            // CastleAdded event.
            if (castleService.Castles.Count > 0)
            {
                for (int i = 0; i < castleService.Castles.Count; i++)
                    AddMissionPerk();
            }

            // Registers after the catch-up loop and pairs with the Remove call in Disposed.
            _missionMessenger.Register(MissionEvent.CastleAdded, this);
        }

        public void Consume(CastleAddedEventArgs eventArgs)
        {
            AddMissionPerk();
        }

        /// <summary>
        /// Each call looks up the model and builds a new Perk, so repeated calls add separate perk
        /// instances rather than reusing one object.
        /// </summary>
        private void AddMissionPerk()
        {
            var model = _gameDataManager.Perks.GetItem(_perkCode);
            var perk = new Perk(model);

            _perkService.AddMissionPerk(perk);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.CastleAdded, this);
        }
    }
}
