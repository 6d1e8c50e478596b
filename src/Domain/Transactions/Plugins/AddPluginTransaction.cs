/*
 * Creates a single building plugin from its code and registers it both in the global plugin
 * registry and in the building's own plugin list. On a concrete Building, it then connects the
 * plugin to each capability interface the plugin implements. A boreal camp plugin also queues a
 * CreateBorealCampTransaction. TryAddPluginsTransaction queues one of these transactions for each
 * plugin code on a building model.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Transactions.Camps;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Plugins
{
    public class AddPluginTransaction: BaseTransaction
    {
        private readonly string _pluginCode;
        private readonly ITileBuilding _building;

        public AddPluginTransaction(string pluginCode, ITileBuilding building)
        {
            _pluginCode = pluginCode;
            _building = building;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var pluginModel = context.GameDataManager.Plugins.GetItem(_pluginCode);
            // The mission card comes from the transaction context and is null when there is no
            // context; preselected card codes come from the building's tile.
            var plugin = context.PluginFactory.CreateBuildingPlugin(pluginModel, _building, _building.TileBuilding.PreselectedCardCodes, transactionContext?.MissionCardPlayed);
            context.PluginService.Plugins.Register(plugin);

            var buildingPlugins = context.PluginService.BuildingPlugins;
            // The first plugin on a building creates that building's list, and later plugins are
            // appended to it, so a building with two plugin codes ends with a list of two.
            if (!buildingPlugins.TryGetValue(_building.Id, out var plugins))
            {
                plugins = new List<IPlugin>();
                buildingPlugins.Add(_building.Id, plugins);
            }
            plugins.Add(plugin);

            // Only concrete Building instances get the capability hooks; any other ITileBuilding
            // implementation is only registered.
            if (_building is Building building)
            {
                SetBuildingPlugins(plugin, building, context);
            }

            // Creating the boreal camp is deferred to the queue and runs after this transaction
            // returns.
            if (plugin is BorealCampPlugin borealCampPlugin)
            {
                transactionsQueue.Enqueue(new CreateBorealCampTransaction(borealCampPlugin, _building));
            }

            return true;
        }

        /// <summary>
        /// Each interface is checked on its own rather than as an else-chain, so a plugin that
        /// implements several interfaces gets every matching hook.
        /// </summary>
        private void SetBuildingPlugins(IPlugin plugin, Building building, IContext context)
        {
            if (plugin is ITradePlugin tradePlugin)
            {
                building.SetTradePlugin(tradePlugin);
            }

            if (plugin is ITradingPostPlugin tradingPostPlugin)
            {
                // The trading post is set on the building, added to the mission's trading post
                // list, and only then announced, so listeners find the building already
                // registered.
                building.SetTradingPostPlugin(tradingPostPlugin);
                context.MissionDataManager.TradingPosts.Add(building);
                context.MissionMessenger.TradingPostAdded(building);
            }

            if (plugin is ICardsStashPlugin cardsStashPlugin)
            {
                building.SetCardsStashPlugin(cardsStashPlugin);
            }

            if (plugin is IBorealShop borealShop)
            {
                context.MissionMessenger.Invoke(new BorealShopAddedEventArgs(borealShop, building.Id));
            }

            // Barracks trigger plugins are also kept in their own list in the plugin service,
            // separate from the per-building registration.
            if (plugin is IBarracksTriggerPlugin barracksTriggerPlugin)
            {
                context.PluginService.BarracksTriggerPlugins.Add(barracksTriggerPlugin);
            }
        }
    }
}
