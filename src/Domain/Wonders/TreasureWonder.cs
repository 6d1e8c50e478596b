/*
 * Puts a treasure building at the wonder's location, using the building model named in the
 * settings. Collecting the treasure finishes the wonder and disposes the building.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Wonders
{
    public class TreasureWonder : BaseReservableWonder, IWonderWithBuilding, ICollectableWonder
    {
        private readonly TreasureBuilding _treasureBuilding;

        public IBuilding Building => _treasureBuilding;

        public ICollectableWonderTarget Target => _treasureBuilding;

        public TreasureWonder(IWonderModel wonderModel, Point location, IGameDataManager gameDataManager,
            MissionMessenger missionMessenger, BuildingFactory buildingFactory)
            : base(wonderModel, location, missionMessenger)
        {
            var buildingModelCode = wonderModel.Settings["BuildingModel"];
            var buildingModel = gameDataManager.Buildings.GetItem(buildingModelCode);

            // The building also serves as the collect target through Target.
            _treasureBuilding = buildingFactory.CreateTreasureBuilding(this, buildingModel, location);
        }

        public void Collect()
        {
            // The wonder is finished first, and the building is disposed only afterwards.
            FinishWonder();
            _treasureBuilding.Dispose();
        }
    }
}
