/*
 * Pays gold at each phase change based on element levels. At day start, a generator at the map
 * center holds the Sacred level times one setting; at night start, one holds the Darkness level
 * times another. Both settings are parsed in the constructor. Registration for DayStarted and
 * NightStarted uses explicit type arguments, because the class consumes both event types. Disposed
 * removes both registrations.
 */
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldTalismanOfDualityPlugin : BaseEntity, IPlugin, IMissionEventConsumer<DayStartedEventArgs>, IMissionEventConsumer<NightStartedEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly ElementObserver _elementObserver;
        private readonly int _goldPerSacred;
        private readonly int _goldPerDarkness;

        public WorldTalismanOfDualityPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
            GoldService goldService, ElementObserver elementObserver)
        {
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _elementObserver = elementObserver;

            _goldPerSacred = int.Parse(pluginModel.Settings["GoldPerSacred"]);
            _goldPerDarkness = int.Parse(pluginModel.Settings["GoldPerDarkness"]);

            _missionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
            _missionMessenger.Register<NightStartedEventArgs>(MissionEvent.NightStarted, this);
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            // ElementLevels is indexed by the enum value cast to int; e.g. 4 gold per level at
            // Sacred level 2 gives 8.
            int goldAmountPerCoreTile = _goldPerSacred * _elementObserver.ElementLevels[(int)ElementCode.Sacred];
            _goldService.CreateGoldGenerator(goldAmountPerCoreTile, Point.Center);
        }

        public void Consume(NightStartedEventArgs eventArgs)
        {
            // The setting is read against the Darkness element level; e.g.
            // 5 gold per level at level 3 gives 15.
            int goldAmountPerCoreTile = _goldPerDarkness * _elementObserver.ElementLevels[(int)ElementCode.Darkness];
            _goldService.CreateGoldGenerator(goldAmountPerCoreTile, Point.Center);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(MissionEvent.DayStarted, this);
            _missionMessenger.Remove(MissionEvent.NightStarted, this);
        }
    }
}
