/*
 * A building plugin that grants a configured item a configured number of times on every defeated
 * wave. At construction it adds a static mission status that carries that quantity.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class ItemForWaveDefeatPlugin : BaseEntity, IPlugin
    {
        private readonly ItemService _itemService;
        private readonly MissionMessenger _missionMessenger;
        private readonly string _itemToGrant;
        private readonly int _itemQuantity;

        public ItemForWaveDefeatPlugin(GameData.Models.PluginModel pluginModel, MissionMessenger missionMessenger, ItemService itemService,
            StatusObserver statusObserver)
        {
            _missionMessenger = missionMessenger;
            _itemService = itemService;
            _itemToGrant = pluginModel.Settings["Item"];
            // Quantity is read with int.Parse. Zero or a negative value grants nothing per wave,
            // because the loop never runs.
            _itemQuantity = int.Parse(pluginModel.Settings["Quantity"]);

            string statusCode = pluginModel.Settings["StatusCode"];
            statusObserver.AddStaticStatus(statusCode, _itemQuantity);
            
            missionMessenger.OnWaveDefeated += OnWaveDefeated;
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
        {
            // Each copy comes from a separate AddItem call, so a quantity of 3 makes three calls
            // per wave.
            for (int i = 0; i < _itemQuantity; i++)
            {
                _itemService.AddItem(_itemToGrant);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnWaveDefeated -= OnWaveDefeated;
        }
    }
}
