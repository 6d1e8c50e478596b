/*
 * Gives the player a configured item at mission start and again after each mission redraw.
 * Registering with the mission messenger in the constructor is what delivers both callbacks, and
 * Disposed removes the registration. OnUpdate has an empty body.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Messengers.MissionConsumers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldAddItemOnStartAndRedrawPlugin :
        BaseEntity, 
        IPluginWithUpdate,
        IOnMissionRedrawnConsumer,
        IOnMissionInitConsumer
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly ItemService _itemService;

        private readonly string _itemCode;

        public PluginType PluginType => PluginType.WorldAddItemOnStartAndRedraw;

        public WorldAddItemOnStartAndRedrawPlugin(PluginModel pluginModel, MissionMessenger missionMessenger,
            ItemService itemService)
        {
            _missionMessenger = missionMessenger;
            _itemService = itemService;

            _itemCode = pluginModel.Settings["ItemCode"];

            missionMessenger.Register(this);
        }
        
        public void OnUpdate(float gameSpeed, float deltaTime)
        {
        }

        public void OnMissionInit()
        {
            AddItemToItemService();
        }

        /// <summary>
        /// The static card ids are not used; every redraw grants the item exactly as init does.
        /// </summary>
        public void OnMissionRedraw(List<Guid> staticCardIds)
        {
            AddItemToItemService();
        }

        private void AddItemToItemService()
        {
            // Each call adds one item, so a mission with three redraws grants four in total.
            _itemService.AddItem(_itemCode);
        }


        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.Remove(this);
        }

    }
}
