/*
 * Trading post plugin that adds nothing to BaseTradingPostPlugin; it only passes the building,
 * obstacle observer and messenger on with the TradingPost plugin type.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class TradingPostPlugin : BaseTradingPostPlugin
    {
        public TradingPostPlugin(IBuilding building, IObstacleObserver obstacleObserver, MissionMessenger missionMessenger)
            : base(GameData.Enums.PluginType.TradingPost, building, obstacleObserver, missionMessenger)
        {
        }
    }
}
