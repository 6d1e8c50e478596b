/*
 * Rewards each reshuffle of the player's deck with initiative and gold. It registers for
 * DeckReshuffled in the constructor. On each event, it adds the configured initiative to the
 * redraw service and creates a gold generator holding the configured gold at Point.Center.
 * Disposed removes the registration.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldHerbalTeaPlugin :
        BaseEntity,
        IPlugin,
        IMissionEventConsumer<DeckReshuffledEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly RedrawService _redrawService;
        private readonly GoldService _goldService;

        private readonly int _grantedInitiative;
        private readonly int _grantedGold;

        public WorldHerbalTeaPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
            RedrawService redrawService, GoldService goldService)
        {
            _missionMessenger = missionMessenger;
            _redrawService = redrawService;
            _goldService = goldService;

            _grantedInitiative = int.Parse(pluginModel.Settings["GrantedInitiative"]);
            _grantedGold = int.Parse(pluginModel.Settings["GrantedGold"]);

            missionMessenger.Register(MissionEvent.DeckReshuffled, this);
        }

        public void Consume(DeckReshuffledEventArgs eventArgs)
        {
            _redrawService.AddInitiative(_grantedInitiative);
            // The returned generator is not kept, so this plugin does not follow its gold
            // afterwards.
            _goldService.CreateGoldGenerator(_grantedGold, Point.Center);
        }

        protected override void Disposed()
        {
            base.Disposed();
            
            _missionMessenger.Remove(MissionEvent.DeckReshuffled, this);
        }
    }
}
